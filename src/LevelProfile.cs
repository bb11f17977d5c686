/*
 * Holds one level's unlock state, whether its unlock has been shown, and a LevelStatistics record
 * created with the profile. The state and unlockShown setters raise events only on a real change,
 * with state raising OnStateChange before OnChange. Clear resets the statistics and unlocks only
 * level id 1; GetJSON saves id, state and the shown flag as 0 or 1, and UpdateFromJSON restores
 * state and flag without raising events. The statistics are not part of the JSON.
 */
using UnityEngine;
using SimpleJSON;

public class LevelProfile
{
    public LevelInfo info;

    public LevelStatistics statistics;

    public LevelProfile(LevelInfo info)
    {
        this.info = info;

        statistics = new LevelStatistics();
    }

    private LevelState mState;
    private bool mUnlockShown;

    public LevelState state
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

    public delegate void EventHandler(LevelProfile level);

    public event EventHandler OnStateChange;
    public event EventHandler OnChange;

    public void Clear()
    {
        statistics.Clear();
        mState = info.id == 1 ? LevelState.Unlocked : LevelState.Disabled;
        mUnlockShown = info.id == 1;
    }

    public void UpdateFromJSON(JSONNode jsonNode)
    {
        mState = (LevelState)jsonNode["s"].AsInt;
        // Any "u" value other than 1 reads as false.
        mUnlockShown = jsonNode["u"].AsInt == 1;
    }

    public string GetJSON()
    {
        string outputStr = "{";
        outputStr += "\"id\":" + info.id + ",";
        outputStr += "\"s\":" + (int)mState + ",";
        outputStr += "\"u\":" + (mUnlockShown ? 1 : 0);
        outputStr += "}";

        return outputStr;
    }
}

/// <summary>
/// Plain set of per-level figures; every field is a value type, so Clone gives an independent copy
/// and Copy overwrites this instance field by field from source.
/// </summary>
public class LevelStatistics
{
    public float time;
    public float maxSpeed;
    public int maxScore;
    public int trainLength;
    public int wagonsCount;
    public int puzzlesCount;

    public void Clear()
    {
        time = 0f;
        maxSpeed = 0f;
        maxScore = 0;
        trainLength = 0;
        wagonsCount = 0;
        puzzlesCount = 0;
    }

    public LevelStatistics Clone()
    {
        LevelStatistics clonedStats = new LevelStatistics();
        clonedStats.time = time;
        clonedStats.maxSpeed = maxSpeed;
        clonedStats.maxScore = maxScore;
        clonedStats.trainLength = trainLength;
        clonedStats.wagonsCount = wagonsCount;
        clonedStats.puzzlesCount = puzzlesCount;

        return clonedStats;
    }

    public void Copy(LevelStatistics source)
    {
        time = source.time;
        maxSpeed = source.maxSpeed;
        maxScore = source.maxScore;
        trainLength = source.trainLength;
        wagonsCount = source.wagonsCount;
        puzzlesCount = source.puzzlesCount;
    }
}
