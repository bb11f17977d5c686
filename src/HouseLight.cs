/*
 * Switches a house's light and shade objects on a random on/off cycle, or sets them once for the
 * static states.
 */
using UnityEngine;

public class HouseLight : MonoBehaviour 
{
	public GameObject[] 			shadeObjects;
	public GameObject[] 			lightObjects;
	public HouseLightState 			initState = HouseLightState.Random;
	public float					minOffPeriod = 5f;
	public float					maxOffPeriod = 20f;
	public float					minOnPeriod = 5f;
	public float					maxOnPeriod = 20f;

	private bool 					state;

	private void Start()
	{
		switch (initState)
		{
		// ChangeState flips state first, so Off starts from true, ends off and schedules the next
		// switch after an off period.
		case HouseLightState.Off: state = true; ChangeState(); break;
		case HouseLightState.On: state = false; ChangeState(); break;
		case HouseLightState.Random: state = Random.Range(0, 2) == 0; ChangeState(); break;
		case HouseLightState.StaticOff: state = false; UpdateObjects(); break;
		case HouseLightState.StaticOn: state = true; UpdateObjects(); break;
		}
	}

	private void ChangeState()
	{
		state = !state;

		UpdateObjects();

		float period = 0f;

		if (state)
		{
			period = Random.Range(minOnPeriod, maxOnPeriod);
		}
		else
		{
			period = Random.Range(minOffPeriod, maxOffPeriod);
		}

		// Reschedules itself, alternating on and off periods drawn between the min and max values.
		Invoke("ChangeState", period);
	}

	private void UpdateObjects()
	{
		foreach (var shade in shadeObjects)
		{
			shade.SetActive(!state);
		}
		
		foreach (var light in lightObjects)
		{
			light.SetActive(state);
		}
	}
}
