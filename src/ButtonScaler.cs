/*
 * Grows the object to 1.1 scale while pressed and springs it back to 1.0 on release. Any running
 * scale tween is killed first, so two tweens never drive the scale at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScaler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	private Tweener focusTween;

	[HideInInspector]
	public bool isActive = true;
	


	public void OnPointerDown(PointerEventData eventData) {
		this.FocusIn();
	}

	public void OnPointerUp(PointerEventData eventData) {
		this.FocusOut();
	}



	private void FocusIn() {
		if(!this.isActive) return;

		if(this.focusTween != null) focusTween.Kill();

		this.focusTween = this.transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(this.FocusInComplete);
	}

	private void FocusInComplete() {
		this.focusTween = null;
	}



	/// <summary>
	/// Unlike FocusIn this ignores isActive, so a button deactivated while held still returns to
	/// normal size.
	/// </summary>
	private void FocusOut() {
		if(this.focusTween != null) focusTween.Kill();

		this.focusTween = this.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(this.FocusOutComplete);
	}

	private void FocusOutComplete() {
		this.focusTween = null;
	}
}
