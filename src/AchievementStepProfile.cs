/*
 * Holds one achievement step's state and progress value, bounded by the target in its info.
 * Setting value clamps it, counts only while InProgress, and moves the step to Completed on
 * hitting the target; state changes raise OnStateChange then OnChange, which AchievementProfile
 * listens to. Clear, UpdateFromJSON and GetJSON reset, restore and save the fields, the first two
 * without raising events.
 */
using UnityEngine;
using SimpleJSON;
using System.Globalization;

public class AchievementStepProfile
{
    public int index;
    public AchievementStepInfo info;

    private AchievementState mState;
    private float mValue;

    public AchievementState state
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

    public float value
    {
        get { return mValue; }
        set
        {
            // With a target of 10 and value 8, setting 15 clamps to 10, raises OnValueChange, then
            // completes the step; the state setter raises OnChange, so the else keeps it from
            // firing twice.
            float v = Mathf.Clamp(value, 0f, info.value);
            if (mState == AchievementState.InProgress && mValue != v)
            {
                mValue = v;
                if (OnValueChange != null)
                {
                    OnValueChange(this);
                }

                if (mValue == info.value)
                {
                    state = AchievementState.Completed;
                }
                else if (OnChange != null)
                {
                    OnChange(this);
                }
            }
        }
    }

    public delegate void EventHandler(AchievementStepProfile step);

    public event EventHandler OnStateChange;
    public event EventHandler OnValueChange;
    public event EventHandler OnChange;

    public AchievementStepProfile(int index, AchievementStepInfo info)
    {
        this.index = index;
        this.info = info;
    }

    public void Clear()
    {
        // Only the first step starts InProgress; later ones stay Disabled until AchievementProfile
        // advances to them.
        mState = index == 0 ? AchievementState.InProgress : AchievementState.Disabled;
        mValue = 0f;
    }

    public void UpdateFromJSON(JSONNode jsonNode)
    {
        mState = (AchievementState)jsonNode["s"].AsInt;
        mValue = jsonNode["v"].AsFloat;
    }

    public string GetJSON()
    {
        string outputStr = "{";
        outputStr += "\"idx\":" + index + ",";
        outputStr += "\"s\":" + (int)mState + ",";
        // Written with the invariant culture's float formatting, so a comma decimal separator
        // cannot produce invalid JSON.
        outputStr += "\"v\":" + mValue.ToString(CultureInfo.InvariantCulture);
        outputStr += "}";

        return outputStr;
    }
}
