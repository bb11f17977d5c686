/*
 * Keeps the control whose array index equals the integer value of Profile.controlType shown and
 * hides every other one. It re-applies this whenever the control type changes. It forwards each
 * train turn to the shown control: DoAction for the turn now taken, then SetDirection for the one
 * after it.
 */
using UnityEngine;

public class DemoControlsManager : MonoBehaviour
{
	// тип управления - корреспондирует со значением Profile.controlType
	public DemoControl[] controls;

	// Use this for initialization
	void Start()
	{
		UpdateComponents();

		Profile.OnControlTypeChange += OnControlTypeChange;

		DemoTrain.instance.OnChangeDirection += OnTrainChangeDirection;
	}

	void OnDestroy()
	{
		Profile.OnControlTypeChange -= OnControlTypeChange;

		// DemoTrain clears its instance in its own OnDestroy, so it may already be gone when this
		// object is destroyed.
		if( DemoTrain.instance != null )
		{
			DemoTrain.instance.OnChangeDirection -= OnTrainChangeDirection;
		}
	}

	void OnControlTypeChange()
	{
		UpdateComponents();
	}

	void UpdateComponents()
	{
		for( int i = 0; i < controls.Length; i++ )
		{
			if( Profile.controlType == (ControlType)i )
			{
				controls[ i ].Show();
			}
			else
			{
				controls[ i ].Hide();
			}
		}
	}

	void OnTrainChangeDirection( Direction dir, Direction nextDir )
	{
		// Index by control type, so controls must hold an entry for every ControlType value in
		// use.
		controls[ (int)Profile.controlType ].DoAction( dir );
		controls[ (int)Profile.controlType ].SetDirection( nextDir );
	}
}
