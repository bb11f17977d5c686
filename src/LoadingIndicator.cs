/*
 * Shows load progress as a whole percentage, with a localized caption that is refreshed whenever
 * the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingIndicator : MonoBehaviour
{
    public Text value;
    public Text label;

    /// <summary>
    /// Starts at -1, outside the clamped 0..1 range, so the first assignment always differs and
    /// writes the text.
    /// </summary>
    private float mProgress = -1f;
    public float progress
    {
        get
        {
            return mProgress;
        }
        set
        {
            float newValue = Mathf.Clamp01(value);

            if (mProgress != newValue)
            {
                mProgress = newValue;

                if (this.value != null)
                {
                    // Floors rather than rounds: 0.456 becomes 45.6 and is shown as "45%".
                    this.value.text = Mathf.Floor(mProgress * 100f) + "%";
                }
            }
            
        }
    }

    private void Start()
    {
        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    private void OnDestroy()
    {
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    private void OnLanguageChange()
    {
        if (label != null)
        {
            label.text = Strings.Get("LoadingIndicator_Label");
        }
    }
}
