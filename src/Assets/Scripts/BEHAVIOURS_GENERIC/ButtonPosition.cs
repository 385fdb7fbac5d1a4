/*
 * At Start, sets the object's x position from the screen aspect as (offset − width/height) ×
 * marginFactor, with y and z at 0. For example, offset 2 on a 16:9 screen with factor 1 gives x ≈
 * 0.22.
 */
using UnityEngine;
using P8Core;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Time;

public class ButtonPosition : P8Component
{
	float _xScreen;
	float _yScreen;
	float _ratio;
	public float marginFactor;
	public float offset;
	
	protected override void Start()
	{
		FindingRatio();
		Position();
	}
	
	void FindingRatio()
	{
		_xScreen = Screen.width;
		_yScreen = Screen.height;
		_ratio = _xScreen / _yScreen;		
	}
	
	void Position()
	{
		Vector3 newPosition = new Vector3 ((offset - _ratio) * marginFactor, 0, 0);
		transform.position = newPosition;
	}
}
