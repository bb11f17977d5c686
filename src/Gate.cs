/*
 * Animates one gate and tracks whether it counts as open. Open and Close, called from FieldModel,
 * drive the Open animator bool, play sounds and show or hide the paths. SetOpened, called from
 * GateEnter as the train passes, drives the Opened bool and briefly disables colliders. A delayed
 * CloseComplete clears isOpened after a close, and any reopening cancels it.
 */
using UnityEngine;

public class Gate : MonoBehaviour 
{
	public GateEnter 				gateEnter;
	public GateExit 				gateExit;
	public RoadSign 				roadSign;
	public GatePath[] 				pathes;
	public string 					openSoundFX = string.Empty;
	public string 					closeSoundFX = string.Empty;

	/// <summary>
	/// True from opening until 1 s after closing; open follows the "Open" animator bool and opened
	/// the "Opened" one.
	/// </summary>
	public bool isOpened { get; private set; }

	private bool 					open;
	private bool 					opened;
	private Animator 				gateAnimator;
	private Collider[] 				colliders;

	private void Awake()
	{
		gateEnter.gate = this;
		gateExit.gate = this;

		if (roadSign != null)
		{
			roadSign.gate = this;
		}
	}

	private void Start()
	{
		gateAnimator = gameObject.GetComponent<Animator>();
	}

	public void SetOpened(bool state)
	{
		if (opened == state)
		{
			return;
		}
				
		opened = state;

		if (roadSign != null)
		{
			if (state)
			{
				roadSign.SetShown();
			}
			else
			{
				roadSign.Hide();
			}
		}

		gateAnimator.SetBool("Opened", opened);

		// Colliders, inactive ones included, are fetched again on each call and all disabled for
		// 0.1 s while the state changes.
		colliders = gameObject.GetComponentsInChildren<Collider>(true);

		foreach (var collider in colliders)
		{
			collider.enabled = false;
		}

		Invoke("EnableColliders", 0.1f);

		if (state)
		{
			isOpened = true;
			CancelInvoke("CloseComplete");
		}
		else
		{
			// waiting closing gate time
			Invoke("CloseComplete", 1f);
		}
	}

	private void EnableColliders()
	{
		foreach (var collider in colliders)
		{
			collider.enabled = true;
		}
	}

	public void Open()
	{
		// The sign is shown even when the gate is already open, and repeated calls do nothing
		// more.
		if (roadSign != null)
		{
			roadSign.Show();
		}
		
		if (open)
		{
			return;
		}
		
		open = true;

		isOpened = true;
		CancelInvoke("CloseComplete");

		gateAnimator.SetBool("Open", true);

		if (!string.IsNullOrEmpty(openSoundFX))
		{
			SoundManager.PlaySoundFX(openSoundFX);
		}

		foreach (var path in pathes)
		{
			path.Show();
		}
	}
	
	public void Close()
	{
		if (roadSign != null)
		{
			roadSign.Hide();
		}

		if (!open)
		{
			return;
		}
		
		open = false;

		gateAnimator.SetBool("Open", false);

		if (!string.IsNullOrEmpty(closeSoundFX))
		{
			SoundManager.PlaySoundFX(closeSoundFX);
		}
		
		foreach (var path in pathes)
		{
			path.Hide();
		}

		// waiting closing gate time
		Invoke("CloseComplete", 1f);
	}

	private void CloseComplete()
	{
		isOpened = false;
	}
}
