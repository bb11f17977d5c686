// Stand-in for UnityEngine.AsyncOperation: done from a given frame on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame;

        public bool isDone
        {
            get { return Time.frameCount >= doneFrame; }
        }
    }
}
