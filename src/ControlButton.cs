/*
 * Tints a UI image while the button is held and forwards the press and release as inspector-wired
 * UnityEvents.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ControlButton : MonoBehaviour
{
	public Color normalColor = Color.white;
	public Color pressedColor = Color.white;
	public Image targetGraphic;

	public UnityEvent OnDown;
	public UnityEvent OnUp;
	
	private bool pressed = false;

	// Use this for initialization
	void Start()
	{
		this.UpdateGraphic();
	}

	private void UpdateGraphic()
	{
		// targetGraphic must be assigned, since Start and every press read it.
		this.targetGraphic.color = this.pressed ? this.pressedColor : this.normalColor;
	}

	public void OnPointerDown()
	{
		this.pressed = true;
		this.UpdateGraphic();

		if(this.OnDown != null) { this.OnDown.Invoke(); }
	}

	public void OnPointerUp()
	{
		this.pressed = false;
		this.UpdateGraphic();

		if(this.OnUp != null) { this.OnUp.Invoke(); }
	}
}
