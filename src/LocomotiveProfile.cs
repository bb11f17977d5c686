/*
 * Holds the unlock state of one locomotive; its setter raises OnStateChange then OnChange only
 * when the state actually changes. Clear, UpdateFromJSON and GetJSON reset, restore and save that
 * state, the first two by writing the field directly without events.
 */
using UnityEngine;
using SimpleJSON;

public class LocomotiveProfile
{
    public LocomotiveInfo info;

    private LocomotiveState mState;

    public LocomotiveState state
    {
        get { return mState; }
        set
        {
            if (mState != value)
            {
                mState = value;
                if (OnStateChange != null)
                {
                    OnStateChange(this);
                }

                if (OnChange != null)
                {
                    OnChange(this);
                }
            }
        }
    }

    public delegate void EventHandler(LocomotiveProfile locomotive);

    public event EventHandler OnStateChange;
    public event EventHandler OnChange;

    public LocomotiveProfile(LocomotiveInfo info)
    {
        this.info = info;
    }

    public void Clear()
    {
        // Locomotives with the Default opening condition start unlocked; all others start Disabled
        // until something sets state.
        mState = info.openingCondition == LocomotiveOpeningCondition.Default ? LocomotiveState.Unlocked : LocomotiveState.Disabled;
    }

    public void UpdateFromJSON(JSONNode jsonNode)
    {
        mState = (LocomotiveState)jsonNode["s"].AsInt;
    }

    public string GetJSON()
    {
        string outputStr = "{";
        outputStr += "\"id\":" + info.id + ",";
        outputStr += "\"s\":" + (int)mState;
        outputStr += "}";

        return outputStr;
    }
}
