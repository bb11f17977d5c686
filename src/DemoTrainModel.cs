/*
 * Visual part of a car. Rotate sets the model's local yaw opposite the turn the car root just
 * snapped to, then tweens it back to zero, so the car appears to swing into its new heading. Start
 * positions the shadow once.
 */
using UnityEngine;
using DG.Tweening;

public class DemoTrainModel : MonoBehaviour
{
	// тип поезда - корреспондирует с соответствующими именами ресурсов
	public TrainKind kind;

	// тень - split-компонент
	public TrainShadow shadow;

	public ParticleSystem moveEffect;

	Tweener rotateTween;

	[HideInInspector]
	public float accelerateFactor = 1;

	void Awake()
	{

	}

	void Start()
	{
		shadow.UpdatePosition();
	}

	public void Rotate( RotateDirection dir )
	{
		Vector3 angles = Vector3.zero;
		if( dir == RotateDirection.Right )
		{
			angles = new Vector3( 0, -90, 0 );
		}
		else if( dir == RotateDirection.Left )
		{
			angles = new Vector3( 0, 90, 0 );
		}

		// Turn duration is 0.6 / (speed × factor): speed 1.2 with factor 1 gives 0.5 s, and a car
		// catching up turns faster.
		float time = ( 2f / ( DemoTrain.instance.speed * accelerateFactor ) ) * 0.3f;

		transform.localEulerAngles = angles;
		// Starting a new Rotate does not kill this tween, so overlapping turns both drive the
		// rotation.
		rotateTween = transform.DOLocalRotate( Vector3.zero, time ).SetEase( Ease.Linear ).SetUpdate( true ).OnComplete( RotateComplete );
	}

	void RotateComplete()
	{
		rotateTween = null;
	}
}
