/*
 * Holds the saved unlock state of one difficulty and whether its unlock has been shown. Both
 * setters raise events only on a real change, with state raising OnStateChange before OnChange.
 * CheckState unlocks a Disabled difficulty once the one before it has a record above zero; Clear,
 * UpdateFromJSON and GetJSON reset, restore and save the two fields, the first two without raising
 * events.
 */
using UnityEngine;
using SimpleJSON;

public class DifficultyProfile
{
    public DifficultyInfo info;

    private DifficultyState mState;
    private bool mUnlockShown;

    public DifficultyState state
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

    public bool unlockShown
    {
        get { return mUnlockShown; }
        set
        {
            if (mUnlockShown != value)
            {
                mUnlockShown = value;
                if (OnChange != null)
                {
                    OnChange(this);
                }
            }
        }
    }

    public delegate void EventHandler(DifficultyProfile difficulty);

    public event EventHandler OnStateChange;
    public event EventHandler OnChange;

    public DifficultyProfile(DifficultyInfo info)
    {
        this.info = info;
    }

    public void CheckState()
    {
        if (mState == DifficultyState.Disabled && info.type > DifficultyType.Easy)
        {
            // Relies on DifficultyType values running in order from Easy: the type one below this
            // one is the previous difficulty, and Easy itself, having none, is never checked.
            DifficultyType prevDifficultyType = (DifficultyType)(info.type - 1);
            if (Profile.GetRecord(prevDifficultyType) > 0)
            {
                state = DifficultyState.Unlocked;
            }
        }
    }

    public void Clear()
    {
        // Easy starts unlocked with its unlock already marked shown; harder ones start Disabled.
        mState = info.type == DifficultyType.Easy ? DifficultyState.Unlocked : DifficultyState.Disabled;
        mUnlockShown = info.type == DifficultyType.Easy;
    }

    public void UpdateFromJSON(JSONNode jsonNode)
    {
        mState = (DifficultyState)jsonNode["s"].AsInt;
        mUnlockShown = jsonNode["u"].AsInt == 1;
    }

    public string GetJSON()
    {
        string outputStr = "{";
        outputStr += "\"tp\":" + (int)info.type + ",";
        outputStr += "\"s\":" + (int)mState + ",";
        outputStr += "\"u\":" + (mUnlockShown ? 1 : 0);
        outputStr += "}";

        return outputStr;
    }
}
