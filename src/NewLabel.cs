/*
 * Hides itself at start if its key is recorded as used, and records the key when dismissed.
 */
using UnityEngine;

public class NewLabel : MonoBehaviour
{
    public string key;

    private void Start()
    {
        if (!NewLabelsManager.CanShow(key))
            gameObject.SetActive(false);
    }

	public void SetUsed()
    {
        NewLabelsManager.SetUsed(key);
        gameObject.SetActive(false);
    }
}
