/*
 * Reveals a prize cup by growing it from zero to its authored scale, and turns on a shine effect
 * chosen by two flags.
 */
using UnityEngine;
using DG.Tweening;

public class WinPrize : MonoBehaviour
{
	public GameObject shineEffect;
	public GameObject recordShineEffect;
	
	public Transform cupPivot;
	
	[HideInInspector]
	public bool isZero;
	
	[HideInInspector]
	public bool isRecord;
	
	private float delayFactor;
	private Vector3 initScale;
	
	private Tweener delayTween;
	private Tweener showTween;
	
	private void Awake()
	{
		shineEffect.SetActive(false);
		recordShineEffect.SetActive(false);
		
		initScale = cupPivot.localScale;
		cupPivot.localScale = Vector3.zero;
	}

	private void Start()
	{
		// A 0.5 s tween acts as a timer; the flags are read only when it completes, so callers can
		// set them until then.
		delayTween = DOTween.To(() => delayFactor, x => delayFactor = x, 1, 0.5f).SetUpdate(true)
			.OnComplete(DelayTweenComplete);
		
		showTween = cupPivot.DOScale(initScale, 1f).SetDelay(1).SetEase(Ease.OutCubic).SetUpdate(true)
			.OnComplete(ShowTweenComplete);
	}
	
	private void OnDestroy()
	{
		if (delayTween != null)
		{
			delayTween.Kill();
			delayTween = null;
		}
		
		if (showTween != null)
		{
			showTween.Kill();
			showTween = null;
		}
	}
	
	private void DelayTweenComplete()
	{
		delayTween = null;
		
		// isZero turns both off; otherwise isRecord picks the record shine over the normal one.
		shineEffect.SetActive(!isZero && !isRecord);
		recordShineEffect.SetActive(!isZero && isRecord);
	}
	
	private void ShowTweenComplete()
	{
		showTween = null;
	}
}
