/*
 * Shows or hides a gate path through its Show animator bool; the Animator is fetched in Start, so
 * calls before Start have none.
 */
using UnityEngine;

public class GatePath : MonoBehaviour 
{
	private Animator 				gateAnimator;

	private void Start()
	{
		gateAnimator = gameObject.GetComponent<Animator>();
	}

	public void Show()
	{
		gateAnimator.SetBool("Show", true);
	}

	public void Hide()
	{
		gateAnimator.SetBool("Show", false);
	}
}
