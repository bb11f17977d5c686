/*
 * Spins its object about Y at 35°/s and bobs it ±0.2 units around its start position every 7.2 s,
 * on unscaled time so it runs when paused.
 */
using UnityEngine;

public class WinCup : MonoBehaviour
{
	private Vector3 initPosition;
	private float yAngle;
	private float angle = 180;
	
	private void Awake()
	{
		initPosition = transform.localPosition;
	}
	
    private void Update()
    {
		angle += 35 * Time.unscaledDeltaTime;
		yAngle += 50 * Time.unscaledDeltaTime;
        transform.localEulerAngles = new Vector3(0, angle, 0);
        transform.localPosition = initPosition + new Vector3(0, 0.2f * Mathf.Sin(yAngle * Mathf.Deg2Rad), 0);
    }
}
