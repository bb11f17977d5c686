// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass: this is not Android, so they throw.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject " + className + ": this is not Android");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("this is not Android");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("this is not Android");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
