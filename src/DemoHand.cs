/*
 * Animated pointer hand used by the demo controls. Show resets the pose. Click presses the image
 * down and back up with an expanding, fading circle, and Down and Up split that press into a hold.
 * Move and MoveGlobal tween the hand and raise OnMoveComplete, while MoveTo and MoveGlobalTo snap
 * it. All tweens ignore time scale, and Update derives the shadow from the image offset.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoHand : MonoBehaviour
{
	public delegate void EventHandler();
	public event EventHandler OnMoveComplete;

	public Image circle;
	public Transform shadow;
	public Image shadowSprite;
	public Transform image;

	/// <summary>
	/// Raised pose of the image. Update also measures shadow fade against upPos.x, so changing it
	/// changes shadow alpha.
	/// </summary>
	Vector3 upPos = new Vector3( 54, -44, 0 );
	Vector3 downPos = Vector3.zero;

	Color circleColor;

	Tweener moveTween;
	Tweener imageMoveTween;
	Tweener circleColorTween;
	Tweener circleScaleTween;

	void Start()
	{

	}

	public void Show()
	{
		gameObject.SetActive( true );

		// Running tweens are killed first so they cannot pull the image or circle away from the
		// reset pose below.
		StopTweens();

		image.localPosition = upPos;
		circle.gameObject.SetActive( false );
		circleColor = Utils.HexToColor( "58D5F2" );
		circle.transform.localScale = Vector3.zero;
	}

	public void Hide()
	{
		StopTweens();

		gameObject.SetActive( false );
	}

	void StopTweens()
	{
		if( moveTween != null )
		{
			moveTween.Kill();
		}
		if( imageMoveTween != null )
		{
			imageMoveTween.Kill();
		}
		if( circleColorTween != null )
		{
			circleColorTween.Kill();
		}
		if( circleScaleTween != null )
		{
			circleScaleTween.Kill();
		}
	}

	public void Click()
	{
		// Waits 0.1 s, presses down in 0.1 s, then MoveDownComplete lifts the hand and plays the
		// ring effect.
		imageMoveTween = image.DOLocalMove( downPos, 0.1f ).SetEase( Ease.OutCubic ).SetDelay( 0.1f ).SetUpdate( true ).OnComplete( MoveDownComplete );
	}

	void MoveDownComplete()
	{
		// The lift waits another 0.1 s and takes 0.2 s, so a whole click lasts about 0.5 s.
		imageMoveTween = image.DOLocalMove( upPos, 0.2f ).SetEase( Ease.InCubic ).SetDelay( 0.1f ).SetUpdate( true );

		circle.gameObject.SetActive( true );
		circle.color = circleColor;
		circleColorTween = circle.DOFade( 0, 0.3f ).SetEase( Ease.InQuad ).SetUpdate( true );
		// Scale restarts from zero so each click's ring grows from the press point while it fades
		// over 0.3 s.
		circle.transform.localScale = Vector3.zero;
		circleScaleTween = circle.transform.DOScale( 1, 0.3f ).SetEase( Ease.OutCubic ).SetUpdate( true );
	}

	public void Down()
	{
		imageMoveTween = image.DOLocalMove( downPos, 0.1f ).SetEase( Ease.OutCubic ).SetUpdate( true );

		circle.gameObject.SetActive( true );
		circle.color = circleColor;
		circle.transform.localScale = Vector3.zero;
		// Holding grows the ring only to 0.75 without fading; Up later finishes it to full size
		// and fades it out.
		circleScaleTween = circle.transform.DOScale( 0.75f, 0.3f ).SetEase( Ease.OutCubic ).SetUpdate( true );
	}

	public void Up( float delay )
	{
		// Up does not re-show the circle, so it is meant to follow a Down.
		imageMoveTween = image.DOLocalMove( upPos, 0.2f ).SetEase( Ease.InCubic ).SetDelay( delay ).SetUpdate( true );

		circleColorTween = circle.DOFade( 0, 0.2f ).SetEase( Ease.InQuad ).SetDelay( delay ).SetUpdate( true );
		circleScaleTween = circle.transform.DOScale( 1, 0.2f ).SetEase( Ease.OutCubic ).SetDelay( delay ).SetUpdate( true );
	}

	public void Move( Vector3 pos, float delay, float duration = 0.4f )
	{
		// Overwrites moveTween without killing it; MoveTo and MoveGlobalTo are what stop a pending
		// move.
		moveTween = transform.DOLocalMove( pos, duration ).SetDelay( delay ).SetUpdate( true ).SetEase( Ease.InOutCubic ).OnComplete( MoveComplete );
	}

	public void MoveGlobal( Vector3 pos, float delay, float duration = 0.4f )
	{
		moveTween = transform.DOMove( pos, duration ).SetDelay( delay ).SetUpdate( true ).SetEase( Ease.InOutCubic ).OnComplete( MoveComplete );
	}

	void MoveComplete()
	{
		if( OnMoveComplete != null )
		{
			OnMoveComplete();
		}
	}

	public void MoveTo( Vector3 pos )
	{
		// A pending Move tween would otherwise keep running and drag the hand back from the
		// snapped position.
		if( moveTween != null )
		{
			moveTween.Kill();
		}
		transform.localPosition = pos;
	}

	public void MoveGlobalTo( Vector3 pos )
	{
		if( moveTween != null )
		{
			moveTween.Kill();
		}
		transform.position = pos;
	}

	void Update()
	{
		if( shadow != null )
		{
			// The shadow sits at half the image's x and twice its y, so at upPos it is at (27,
			// -88).
			shadow.localPosition = new Vector3( image.localPosition.x * 0.5f, image.localPosition.y * 2f, image.localPosition.z );
			// k is 1 when raised and 0 when pressed, so shadow alpha runs from 0.3 up to 0.8 as
			// the hand touches down.
			float k = image.localPosition.x / upPos.x;
			Color col = Color.white;
			col.a = 0.8f - k * 0.5f;
			shadowSprite.color = col;
		}
	}
}
