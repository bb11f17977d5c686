/*
 * Tracks progress through one achievement made of ordered steps, one AchievementStepProfile per
 * step in the info. The profile listens to every step: a step reaching Completed reports the
 * achievement id to SocialManager and raises OnStepComplete, and any step change re-raises
 * OnChange. Callers feed values through ProcessValue and call Take to bank a completed step's
 * score and move to the next step. Clear and UpdateFromJSON write fields directly and raise no
 * events; GetJSON saves the index and all steps.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AchievementProfile
{
    public AchievementInfo info;
    public List<AchievementStepProfile> steps;

    private int mCurrentStepIndex;

    public int currentStepIndex
    {
        get { return mCurrentStepIndex; }
        private set
        {
            // Clamping keeps the index on the last step: with 3 steps at index 2, Take's increment
            // asks for 3, gets 2, matches the current index, and nothing fires.
            int index = Mathf.Clamp(value, 0, steps.Count - 1);
            if (mCurrentStepIndex != index)
            {
                mCurrentStepIndex = index;

                if (OnCurrentStepChange != null)
                {
                    OnCurrentStepChange(this);
                }

                // A newly reached Disabled step is switched to InProgress, and that state change
                // already raises OnChange through OnStepChange, so the else keeps it from being
                // raised twice.
                if (currentStep.state == AchievementState.Disabled)
                {
                    currentStep.state = AchievementState.InProgress;
                }
                else if (OnChange != null)
                {
                    OnChange(this);
                }
            }
        }
    }

    public AchievementStepProfile currentStep
    {
        get { return steps[mCurrentStepIndex]; }
    }

    public delegate void EventHandler(AchievementProfile achievement);
    public delegate void StepEventHandler(AchievementProfile achievement, AchievementStepProfile step);

    public event EventHandler OnCurrentStepChange;
    public event EventHandler OnChange;
    public event StepEventHandler OnStepComplete;

    public AchievementProfile(AchievementInfo info)
    {
        this.info = info;

        steps = new List<AchievementStepProfile>();
        for (int i = 0; i < info.steps.Count; i++)
        {
            AchievementStepProfile step = new AchievementStepProfile(i, info.steps[i]);
            step.OnStateChange += OnStepStateChange;
            step.OnChange += OnStepChange;
            steps.Add(step);
        }
    }

    void OnStepStateChange(AchievementStepProfile step)
    {
        if (step.state == AchievementState.Completed)
        {
            SocialManager.ReportAchievement(info.id);

            if (OnStepComplete != null)
            {
                OnStepComplete(this, step);
            }
        }
    }

    void OnStepChange(AchievementStepProfile step)
    {
        if (OnChange != null)
        {
            OnChange(this);
        }
    }

    /// <summary>
    /// Set keeps the best single value once it reaches the step target; any other operation adds
    /// val up. With a target of 10, Set ignores 7 and stores 12 clamped to 10, while summing 4, 4
    /// and 4 gives 10.
    /// </summary>
    public void ProcessValue(float val)
    {
        if (info.valueOperation == AchievementValueOperation.Set)
        {
            if (val >= currentStep.info.value)
            {
                currentStep.value = val;
            }
        }
        else
        {
            // The step's value setter clamps to its target and ignores writes unless the step is
            // InProgress, so values sent to a finished or disabled step are dropped.
            currentStep.value += val;
        }
    }

    public void Take()
    {
        if (currentStep.state == AchievementState.Completed)
        {
            Profile.score += currentStep.info.score;
            currentStep.state = AchievementState.Taken;
            currentStepIndex++;
        }
    }

    public void Clear()
    {
        mCurrentStepIndex = 0;

        for (int i = 0; i < steps.Count; i++)
        {
            steps[i].Clear();
        }
    }

    public void UpdateFromJSON(JSONNode jsonNode)
    {
        mCurrentStepIndex = jsonNode["c"].AsInt;

        for (int i = 0; i < Mathf.Min(steps.Count, jsonNode["stp"].Count); i++)
        {
            // Each saved entry names its step by idx, so array order does not matter; the loop
            // stops at the smaller of the saved and current step counts.
            var step = steps[jsonNode["stp"][i]["idx"].AsInt];
            step.UpdateFromJSON(jsonNode["stp"][i]);
        }
    }

    public string GetJSON()
    {
        string outputStr = "{";
        outputStr += "\"id\":" + info.id + ",";
        outputStr += "\"c\":" + mCurrentStepIndex + ",";
        outputStr += "\"stp\":" + "[";

        for (int i = 0; i < steps.Count; i++)
        {
            outputStr += steps[i].GetJSON();
            if (i < steps.Count - 1)
            {
                outputStr += ",";
            }
        }

        outputStr += "]";

        outputStr += "}";

        return outputStr;
    }
}
