/*
 * A dropped train piece on the field. It shows its model in drop mode and turns on a drop effect
 * 0.34 s after Awake. When the model starts or finishes hiding, it raises its own OnHideStart and
 * OnHideComplete with itself as sender, and lights the take effect on start.
 */
using UnityEngine;

public class TrainDrop : FieldItem
{
	// delegat ---------------------------
	public delegate void EventHandler(TrainDrop drop);
	// events ----------------------------
	public event EventHandler OnHideStart;
	public event EventHandler OnHideComplete;
	// components ------------------------
	public AudioSource soundFXSource;
	public TrainModel model;
	public GameObject dropEffect;
	public GameObject takeEffect;

	#region MonoBehaviour ===================================================

	private void Awake()
	{
		model.showMode = TrainModelShowMode.Drop;
		model.OnHideStart += ModelHideStart;
		model.OnHideComplete += ModelHideComplete;
		// Both effects are optional.
		if (dropEffect != null) dropEffect.SetActive(false);
		if (takeEffect != null) takeEffect.SetActive(false);

		Invoke("ShowDropEffect", 0.34f);
	}

	#endregion

	private void ShowDropEffect()
	{
		if (dropEffect != null)
			dropEffect.SetActive(true);
	}

	private void ModelHideStart(TrainModel model)
	{
		if (takeEffect != null)
			takeEffect.SetActive(true);
		
		if (OnHideStart != null) OnHideStart(this);
	}

	private void ModelHideComplete(TrainModel model)
	{
		if (OnHideComplete != null) OnHideComplete(this);
	}
}
