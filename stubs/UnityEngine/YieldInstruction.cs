// Stand-in for UnityEngine's yield types: YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.unscaledTimeD + time;
        }

        public override bool keepWaiting
        {
            // Stops waiting up to 1e-6 seconds before the target time, a tolerance Unity does not
            // apply.
            get { return Time.unscaledTimeD < until - 1e-6; }
        }
    }
}
