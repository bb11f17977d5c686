/*
 * Animates a single train piece. It grows in or drops in when it appears, shrinks when hidden,
 * turns on corners, fades its lights in and out, and becomes a physics body when it crashes.
 * isActive gates triggers and crashes, so a hidden or crashed model reacts only once. showTween
 * and rotateTween hold the running tweens so that Hide and DoAccident can cancel them. showMode is
 * read only in Start, so it must be set before then.
 */
using UnityEngine;
using DG.Tweening;

public class TrainModel : MonoBehaviour
{
	public delegate void EventHandler(TrainModel model);
	public event EventHandler OnShowComplete;
	public event EventHandler OnHideStart;
	public event EventHandler OnHideComplete;
	public event EventHandler OnRotateStart;
	public delegate void CollisionEventHandler(TrainModel model, Collider collider);
	public event CollisionEventHandler OnCollision;

	public TrainKind kind;
	public TrainShadow shadow;
	public Light[] lights;
	public ParticleSystem moveEffect;

	/// <summary>
	/// Cleared by Hide and DoAccident; once false, triggers and further accidents are ignored.
	/// </summary>
	[HideInInspector]
	public bool isActive = true;
	[HideInInspector]
	public float accelerateFactor = 1.0f;
	[HideInInspector]
	public TrainModelShowMode showMode;

	private Tweener showTween;
	private Tweener rotateTween;
	private bool isLightOn;
	/// <summary>
	/// Intensities from the Inspector, captured in Awake; each light shows its stored value times
	/// lightFactor, which runs from 0 to 1.
	/// </summary>
	private float[] lightIntensities;
	private float lightFactor;
	private Tweener lightTween;

	private void Awake()
	{
		// Lights start disabled at zero intensity; their full levels are kept so the fade can
		// scale them.
		if(lights.Length > 0)
		{
			lightIntensities = new float[lights.Length];
			for(int i = 0; i < lights.Length; i++)
			{
				lightIntensities[i] = lights[i].intensity;
				lights[i].intensity = 0.0f;
				lights[i].gameObject.SetActive(false);
			}
			lightFactor = 0.0f;
		}
	}

	private void Start()
	{
		// If showMode is neither Add nor Drop, no show tween runs and OnShowComplete is never
		// raised.
		if(showMode == TrainModelShowMode.Add)
		{
			transform.localScale = Vector3.zero;
			showTween = transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(ShowComplete);
		}
		else if(showMode == TrainModelShowMode.Drop)
		{
			transform.localPosition = new Vector3(0.0f, 4.0f, 0.0f);
			showTween = transform.DOLocalMove(Vector3.zero, 1.0f).SetEase(Ease.OutBounce).OnComplete(ShowComplete);
		}

		shadow.UpdatePosition();
	}

	private void OnDestroy()
	{
		if(lightTween != null)
		{
			lightTween.Kill();
		}
	}

	private void ShowComplete()
	{
		showTween = null;

		if(OnShowComplete != null)
		{
			OnShowComplete(this);
		}
	}

	public void Hide()
	{
		isActive = false;

		if(showTween != null)
		{
			showTween.Kill();
		}

		// The model snaps to its local origin, then rises 0.5 while shrinking to zero over 0.5 s.
		// Only the scale tween is kept, and its completion triggers HideComplete.
		transform.localPosition = Vector3.zero;
		transform.DOLocalMove(new Vector3(0.0f, 0.5f, 0.0f), 0.5f).SetEase(Ease.OutCubic);
		showTween =transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic).OnComplete(HideComplete);

		shadow.Hide();

		if(OnHideStart != null)
		{
			OnHideStart(this);
		}
	}

	private void HideComplete()
	{
		showTween = null;

		if(OnHideComplete != null)
		{
			OnHideComplete(this);
		}
	}

	public void Rotate(RotateDirection dir)
	{
		Vector3 rot = Vector3.zero;

		if(dir == RotateDirection.Right)
		{
			rot = new Vector3(0.0f, -90.0f, 0.0f);
		}
		else if(dir == RotateDirection.Left)
		{
			rot = new Vector3(0.0f, 90.0f, 0.0f);
		}

		// The turn takes 0.3 of the time needed to cover 2 units at the current speed. For
		// example, speed 4 with factor 1 gives 2 / 4 * 0.3 = 0.15 s.
		float rotateTime = 2.0f / (Train.instance.speed * accelerateFactor) * 0.3f;

		// The model starts turned 90 degrees away (-90 for Right) and rotates linearly back to
		// zero local rotation.
		transform.localEulerAngles = rot;
		rotateTween = transform.DOLocalRotate(Vector3.zero, rotateTime).SetEase(Ease.Linear).OnComplete(RotateComplete);

		if(OnRotateStart != null)
		{
			OnRotateStart(this);
		}
	}

	private void RotateComplete()
	{
		rotateTween = null;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if(!isActive) return;

		// Only these tags are passed on to OnCollision; all others are ignored.
		if( collider.gameObject.tag == "Train" || collider.gameObject.tag == "Trailer" || collider.gameObject.tag == "Wagon" || collider.gameObject.tag == "TrainDrop"
		   || collider.gameObject.tag == "Wall" || collider.gameObject.tag == "GateExit")
		{
			if(OnCollision != null)
			{
				OnCollision(this, collider);
			}
		}
	}

	public void DoAccident(Direction direction)
	{
		if(!isActive) return;
		isActive = false;

		// A crash during the show animation jumps the model to full scale at its origin before
		// physics takes over.
		if(showTween != null)
		{
			showTween.Kill();
			showTween = null;

			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
		}

		if(rotateTween != null)
		{
			rotateTween.Kill();
			rotateTween = null;
		}

		// Colliders stop being triggers and the body stops being kinematic, so the model collides
		// physically. The velocity change is speed × accelerateFactor × 1.4 along the direction;
		// East at speed 5 with factor 1 gives (7, 0, 0).
		Collider[] colliders = GetComponents<Collider>();
		foreach(Collider collider in colliders)
		{
			collider.isTrigger = false;
		}

		Rigidbody body = GetComponent<Rigidbody>();
		body.isKinematic = false;
		Vector3 force = Vector3.zero;
		switch(direction)
		{
			case Direction.North:	force = new Vector3(0.0f, 0.0f, Train.instance.speed); break;
			case Direction.East:	force = new Vector3(Train.instance.speed, 0.0f, 0.0f); break;
			case Direction.South:	force = new Vector3(0.0f, 0.0f, -Train.instance.speed); break;
			case Direction.West:	force = new Vector3(-Train.instance.speed, 0.0f, 0.0f); break;
		}
		force *= accelerateFactor;
		body.AddForce(force*1.4f, ForceMode.VelocityChange);

		if(moveEffect != null)
		{
			moveEffect.Stop();
		}
	}

	public void LightOn()
	{
		if(lights.Length == 0) return;
		if(isLightOn) return;

		isLightOn = true;

		// Cancels any fade in progress. The new tween starts from the current lightFactor, so
		// switching direction mid-fade continues from the present brightness.
		if(lightTween != null)
		{
			lightTween.Kill();
		}
		for(int i = 0; i < lights.Length; i++)
		{
			lights[i].gameObject.SetActive(true);
		}
		// lightFactor tweens to 1 over 1 s, and every update rewrites each light's intensity.
		lightTween = DOTween.To(()=> lightFactor, x=> lightFactor = x, 1.0f, 1.0f).SetEase(Ease.OutCubic).OnUpdate(LightTweenUpdate).OnComplete(LightOnComplete);
	}

	public void LightOff()
	{
		if(lights.Length == 0) return;
		if(!isLightOn) return;

		isLightOn = false;

		if(lightTween != null)
		{
			lightTween.Kill();
		}
		lightTween = DOTween.To(()=> lightFactor, x=> lightFactor = x, 0.0f, 1.0f).SetEase(Ease.OutCubic).OnUpdate(LightTweenUpdate).OnComplete(LightOffComplete);
	}

	private void LightTweenUpdate()
	{
		for(int i = 0; i < lights.Length; i++)
		{
			lights[i].intensity = lightIntensities[i] * lightFactor;
		}
	}

	private void LightOnComplete()
	{
		lightTween = null;
	}

	private void LightOffComplete()
	{
		lightTween = null;
		// Lights are deactivated only when the fade-out completes; if LightOn kills this tween
		// first, they stay active.
		for(int i = 0; i < lights.Length; i++)
		{
			lights[i].gameObject.SetActive(false);
		}
	}
}
