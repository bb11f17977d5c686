/*
 * Base for the demo control schemes: Show and Hide toggle the GameObject, and DoAction and
 * SetDirection are no-op hooks for subclasses.
 */
using UnityEngine;

public class DemoControl : MonoBehaviour
{
	public DemoHand leftHand;
	public DemoHand rightHand;

	public virtual void Show()
	{
		gameObject.SetActive( true );
	}

	public virtual void Hide()
	{
		gameObject.SetActive( false );
	}

	public virtual void DoAction( Direction dir )
	{

	}

	public virtual void SetDirection( Direction dir )
	{

	}
}
