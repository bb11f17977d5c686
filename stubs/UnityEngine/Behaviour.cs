// Stand-in for UnityEngine.Behaviour: the enabled flag.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    EnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && !destroyed && gameObject.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
        }
    }
}
