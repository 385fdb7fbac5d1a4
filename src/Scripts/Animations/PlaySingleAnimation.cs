/*
 * Shows the frente mesh with idle_1 at Start. After a 0.8 alarm, it switches the sibling
 * MeshAnimationProxy to AnimationMesh and plays AnimationName at AnimationSpeed. If
 * _timeToShowAnimMerge is positive, a second alarm after that delay freezes the sprite children
 * with _mergeAnim.
 */
using P8Core;
using UnityEngine;

public class PlaySingleAnimation : P8Component 
{
	public string		AnimationMesh		="frente";
	public string		AnimationName		="idle_1";
	public float		AnimationSpeed		=2.0f;
	public string 		_mergeAnim;
	/// <summary>
	/// The default of -1, or any value up to zero, skips the second alarm.
	/// </summary>
	public float 		_timeToShowAnimMerge = -1;
	
	protected MeshAnimationProxy	AnimationProx;
		
	private P8Core.P8Time.IAlarmData _alarm;
	private P8Core.P8Time.IAlarmData _alarmFinish;
	
	protected override void Start()
	{
		base.Start();
		
		
		AnimationProx = GetComponent<MeshAnimationProxy>();
		
		AnimationProx.ChangeActiveMesh("frente");
		AnimationProx.Play("idle_1", 2.0f);
		
		const float TIME = 0.8f;
		
		_alarm = P8Core.P8Time.TimeServer.SINGLETON.addAlarm(this, TIME, false, OnAlarm );
	}
	
	protected override void OnDestroy()
	{
		// Deactivates the first alarm when the object is destroyed.
		if(_alarm != null)
		{
			_alarm.active = false;
		}
		
		base.OnDestroy();
	}
	
	private void OnAlarm(P8Core.P8Time.IAlarmData data)
	{
		
		AnimationProx.ChangeActiveMesh(AnimationMesh);
		AnimationProx.Play(AnimationName, AnimationSpeed);
		
		if( _timeToShowAnimMerge > 0)
		{
			_alarmFinish = P8Core.P8Time.TimeServer.SINGLETON.addAlarm(this, _timeToShowAnimMerge, false, OnFinishAnim );
		}
	}
	
	private void OnFinishAnim(P8Core.P8Time.IAlarmData data)
	{
		AnimationProx.Freeze(true, _mergeAnim);
	}
}
