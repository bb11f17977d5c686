/*
 * Runs a day/night cycle by chaining delayed Invoke calls between SetDay and SetNight, with an
 * alarm event raised before each night. Each switch fades a shared factor to 1 or 0 over one
 * second to scale the sun light, toggles lights on every Train.instance item, and raises the
 * matching event. A zero dayDuration starts at night and never returns to day; a zero
 * nightDuration keeps it day forever.
 */
using UnityEngine;
using DG.Tweening;

public class DayNightController : MonoBehaviour
{
   public static DayNightController instance;

	public delegate void EventHandler();
	public event EventHandler OnDayCome;
	public event EventHandler OnNightAlarm;
	public event EventHandler OnNightCome;
	
	public Light sunLight;
	
	/// <summary>
	/// Captured once in Start, so the factor always scales the original intensity: 1.2 at factor
	/// 0.5 gives 0.6.
	/// </summary>
	float lightIntensity;
	float lightFactor;
	
	Tweener lightTween;
	
	bool isLightOn = true;
	
    void Awake()
    {
        instance = this;
    }
    
	void Start ()
    {
    	lightFactor = 1;
    	if (sunLight != null) lightIntensity = sunLight.intensity;
    	
    	if(Profile.difficulty.dayDuration > 0)
        {
    		Invoke("SetDay", 0.5f);
        }
    	else
        {
    		Invoke("SetNight", 0.5f);
        }
    }
    
    void OnDestroy()
    {
        if (lightTween != null) lightTween.Kill();
        instance = null;
    }
    
    void SetDay()
    {
		LightOn();
		SetTrainLights(false);
        
		if(Profile.difficulty.nightDuration > 0)
        {
			// The alarm precedes night by nightAlarmDuration; in test-trap mode each day lasts 5
			// seconds instead of dayDuration.
			Invoke("SetNightAlarm", (Settings.isTestTrap ? 5 : Profile.difficulty.dayDuration) - Settings.nightAlarmDuration);
			Invoke("SetNight", Settings.isTestTrap ? 5 : Profile.difficulty.dayDuration);
        }
        
		if (OnDayCome != null) OnDayCome();
    }
    
    void SetNightAlarm()
    {
		if (OnNightAlarm != null) OnNightAlarm();
    }
    
    void SetNight()
    {    	
		LightOff();
		SetTrainLights(true);
        
		if(Profile.difficulty.dayDuration > 0)
        {
			Invoke("SetDay", Settings.isTestTrap ? 5 : Profile.difficulty.nightDuration);
        }
        
        if (OnNightCome != null) OnNightCome();
    }

	private void LightOn()
	{
		// isLightOn starts true, so the first SetDay skips the fade and only sets train lights and
		// raises the event.
		if (isLightOn) 
		{
			return;
		}
		isLightOn = true;
		
		// Killing an unfinished fade keeps it from writing lightFactor alongside the new one.
		if (lightTween != null) lightTween.Kill();
		
		lightTween = DOTween.To(()=> lightFactor, x=> lightFactor = x, 1, 1).SetEase(Ease.OutCubic).OnUpdate(LightTweenUpdate).OnComplete(LightOnComplete);
	}
	
	private void LightOff()
	{
		if (!isLightOn) 
		{
			return;
		}
		isLightOn = false;
		
		if (lightTween != null) lightTween.Kill();
		
		lightTween = DOTween.To(()=> lightFactor, x=> lightFactor = x, 0, 1).SetEase(Ease.OutCubic).OnUpdate(LightTweenUpdate).OnComplete(LightOffComplete);
    }

	private void LightTweenUpdate()
	{
		if (sunLight != null) sunLight.intensity = lightIntensity * lightFactor;
	}
	
	private void SetTrainLights(bool on)
	{
		if (Train.instance == null) return;
		foreach (TrainItem item in Train.instance.items)
		{
			if (on) item.model.LightOn(); else item.model.LightOff();
		}
	}
	
	
	private void LightOnComplete()
	{
		lightTween = null;
	}
	
	private void LightOffComplete()
	{
		lightTween = null;
	}
}
