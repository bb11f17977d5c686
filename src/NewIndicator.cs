/*
 * Badge that shows a number: Show activates it and writes the count, Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIndicator : MonoBehaviour
{
    public Text value;

    public void Show(int val)
    {
        gameObject.SetActive(true);
        value.text = val.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
