/*
 * Scrolls the credits upward at a constant speed and stops once local y reaches EndCredits. An
 * alarm at Length + 2 then goes back.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Splines;
using P8Core.P8Time;

public class Up : P8Component {

	public float	Length;
	public float	EndCredits;

	private float	_actualPosition;
	private float	_creditsSize;

	#region unity methods

	protected override void Start ()
	{
		base.Start ();

		_actualPosition	= this.transform.localPosition.y;
		// Span to cover: with start y -10 and EndCredits 30 it is 40, so a Length of 20 moves 2
		// units per time unit.
		_creditsSize	= this.EndCredits + Mathf.Abs(this._actualPosition) ;

		TimeServer.SINGLETON.addAlarm (this, Length + 2, false,OnAlarm);
	}

	protected override void Update ()
	{
		base.Update ();

		float	speed		= (_creditsSize) * TimeServer.DeltaTime/this.Length;
		Vector3	movement	= new Vector3(0,speed, 0);

		

		if(_actualPosition < this.EndCredits){
			this.transform.position += movement;
			this._actualPosition = this.transform.localPosition.y;
		}

	}

	#endregion

	void OnAlarm(IAlarmData data)
	{
		P8Core.Core.SINGLETON.GoBack();
	}
}
