/*
 * Plays a ship sequence before loading SceneToLoad. InitShiptAnimation slides the black ship for
 * 0.8 s and sets an alarm. The first firing swaps to the small ship flying to the ISS object, and
 * the second, 1.5 s later, loads the scene. Cameras stay disabled throughout and are re-enabled on
 * destroy, which also deactivates any pending alarm.
 */
using UnityEngine;
using P8Core.P8Input;
using P8Core.P8Time;

public class AnimationOnPlay : P8Core.P8Component {

	public Vector3 StartPosBlackShip;
	public Vector3 EndPosBlackShip;
	public Vector3 StartPosSmallShip;
	public GameObject BlackShip;
	public GameObject SmallShip;
	public GameObject ISS;
	
	public string SceneToLoad;

	private IAlarmData _alarm = null;
	/// <summary>
	/// Counts alarm firings: 1 swaps ships, 2 loads the scene, and later values do nothing.
	/// </summary>
	private int _step = 0;
	
	protected override void OnDestroy()
	{
		if(_alarm!=null) 
		{
			_alarm.active=false;
		}
		InputServer.SINGLETON.EnableAllCameras();
		
		base.OnDestroy();
	}

	protected override void Start()
	{
		base.Start();
		BlackShip.SetActive(true);
		SmallShip.SetActive(false);
	}
	
	public void InitShiptAnimation()
	{
		
		StartCoroutine(UTILS.CoPosition(BlackShip.transform, StartPosBlackShip, EndPosBlackShip, 0.8f,null,null));
		
		_alarm = TimeServer.SINGLETON.addAlarm(this, 0.8f, false, OnAlarm);
		InputServer.SINGLETON.DisableAllCameras();
	}
	
	void OnAlarm(IAlarmData data)
	{
		_step++;
		switch (_step)
		{
		case 1:
			BlackShip.SetActive(false);
			SmallShip.SetActive(true);
			StartCoroutine(UTILS.CoPosition(SmallShip.transform, StartPosSmallShip, ISS.transform.localPosition, 1f,null,null));
			_alarm = TimeServer.SINGLETON.addAlarm(this, 1.5f, false, OnAlarm);
			break;
		case 2:
			P8Core.Core.SINGLETON.LoadScene(SceneToLoad);
			break;
		default:
			break;
		}
		
	}
}
