/*
 * Steps through credit stages on 5-unit alarms. Start sets stage 0 and schedules the first alarm.
 * Each alarm sets the names for _stage, reschedules itself and advances the stage. Once
 * _endCredits is true, the next alarm goes back to "MenuIni" instead. OnDestroy deactivates the
 * pending alarm.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class SetCredits : P8Component {

	public GameObject Superior;
	public GameObject Inferior;

	public TextMesh Nombre1;
	public TextMesh Nombre2;

	public TextMesh Posicion1;
	public TextMesh Posicion2;

	private IAlarmData _alarm;
	private int		 _stage;
	private bool	 _endCredits;

	#region Unity Methods
	protected override void Start ()
	{
		base.Start ();

		this._alarm     = TimeServer.SINGLETON.addAlarm (this, 5,false,OnAlarm);
		this._stage     = 1;
		this._endCredits= false;
		SetNames(0);

	}	

	protected override void OnDestroy ()
	{
		if(_alarm != null){
			_alarm.active = false;
		}
	}
	#endregion


	private void OnAlarm(IAlarmData data)
	{
		if(!_endCredits){
			SetNames(this._stage);
			this._alarm = TimeServer.SINGLETON.addAlarm (this, 5,false,OnAlarm);
			this._stage++;
		}else{
			P8Core.Core.SINGLETON.GoBack("MenuIni");
		}
	}

	private void SetNames(int Stage){
	}

	/// <summary>
	/// Only the world-space y changes; x and z are kept.
	/// </summary>
	private void SetY(GameObject credit,float position){
		Vector3 nPosition = credit.transform.position;
		nPosition.y = position;
		credit.transform.position = nPosition;
	}


}
