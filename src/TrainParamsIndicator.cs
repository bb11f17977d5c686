/*
 * Draws the train's speedometer, battery bar and a badge for the last group of wagons, updating
 * them every frame. The needle and the battery bar ease toward the train's values instead of
 * jumping. The bar fill is colored by level, and the battery icon blinks while the bar shows less
 * than a quarter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrainParamsIndicator : MonoBehaviour
{
    public Transform arrow;
    public float minAngle;
    public float maxAngle;

    public Slider batterySlider;
    public Image batterySliderFill;
    public Image batteryIcon;

    public TrainWagonIndicator[] wagonIndicators;

    private float angle;


    private void Start()
    {
        angle = GetArrowAngle();
        arrow.localEulerAngles = new Vector3(0f, 0f, angle);
        Update();
    }

    private float GetArrowAngle()
    {
        // Speed is clamped to 0..6, so a speed of 3 maps to the middle of minAngle..maxAngle.
        float speedFactor = Mathf.Clamp01(Train.instance.speed / 6f);
        return minAngle + (maxAngle - minAngle) * speedFactor;
    }

    private void Update()
    {
        float targetAngle = GetArrowAngle();
        // Moving by deltaTime × 4 of the remaining gap each frame gives an easing curve rather
        // than a fixed speed.
        angle = Mathf.Lerp(angle, targetAngle, Time.deltaTime * 4f);
        arrow.localEulerAngles = new Vector3(0f, 0f, angle);

        batterySlider.value = Mathf.Lerp(batterySlider.value, Train.instance.battery, Time.deltaTime * 2f);
        batterySliderFill.color = GetBatteryColor(batterySlider.value);

        if (batterySlider.value < 0.25f)
        {
            // BlinkBattery reschedules itself; the IsInvoking check stops a second chain from
            // starting on each frame.
            if(!IsInvoking("BlinkBattery"))
            {
                BlinkBattery();
            }
        }
        else
        {
            CancelInvoke("BlinkBattery");
            // Re-enabled because the blinking may have stopped while the icon was off.
            batteryIcon.enabled = true;
        }

        TrainKind wagonKind = TrainKind.Trailer;
        int wagonCount = 0;

        // Walks from the last item back to the nearest Trailer, takes the kind of the first shown
        // item, and counts shown items until a different kind appears; hidden items are skipped
        // without ending the run.
        for (int i = Train.instance.items.Count - 1; i >= 0; i--)
        {
            if(Train.instance.items[i].model.kind == TrainKind.Trailer)
            {
                break;
            }

            if (Train.instance.items[i].isShown)
            {
                if(wagonKind == TrainKind.Trailer)
                {
                    wagonKind = Train.instance.items[i].model.kind;
                }

                if (wagonKind != Train.instance.items[i].model.kind)
                {
                    break;
                }

                wagonCount++;
            }
        }

        for (int i = 0; i < wagonIndicators.Length; i++)
        {
            // The indicator index is the kind minus 2, the same offset OffscreenIndicatorsManager
            // uses for train icons.
            if ((int)wagonKind - 2 == i)
            {
                wagonIndicators[i].Show();
                wagonIndicators[i].count.text = "×"+wagonCount;
            }
            else
            {
                wagonIndicators[i].Hide();
            }
        }
    }

    private void BlinkBattery()
    {
        batteryIcon.enabled = !batteryIcon.enabled;
        Invoke("BlinkBattery", 0.5f);
    }

    private Color GetBatteryColor(float value)
    {
        Color batteryGreen = Utils.HexToColor("2fc73a");
        Color batteryYellow = Utils.HexToColor("e0c532");
        Color batteryRed = Utils.HexToColor("e74141");
        Color color;

        if(value >= 0.95f)
        {
            color = batteryGreen;
        }
        else if (value >= 0.55f)
        {
            // For example, a value of 0.75 gives a factor of 0.5, halfway between yellow and
            // green; values from 0.45 to 0.55 stay plain yellow.
            float factor = (value - 0.55f) / 0.4f;
            color = Color.Lerp(batteryYellow, batteryGreen, factor);
        }
        else if (value >= 0.45f)
        {
            color = batteryYellow;
        }
        else if (value >= 0.05f)
        {
            float factor = (value - 0.05f) / 0.4f;
            color = Color.Lerp(batteryRed, batteryYellow, factor);
        }
        else
        {
            color = batteryRed;
        }

        return color;
    }
}
