/*
 * While pressed, scales OtherObject to ScaleSize times the scale it had at Start, and restores
 * that scale on button-up or release. With ScaleSize 1.5, a unit scale becomes 1.5.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BScaleOtherOnPress : MonoBehaviour, IButton
{
	public GameObject OtherObject;
	public float ScaleSize = 1.5f;
	private Vector3 _scale;
	
	private void Start()
	{
		_scale = OtherObject.transform.localScale;
	}
	
	public void mButtonDown(Press press)
	{
		if(!enabled) return;

		OtherObject.transform.localScale = _scale * ScaleSize;
	}

	public void mButtonUp(Press press)
	{
		if(!enabled) return;

		OtherObject.transform.localScale = _scale;
	}
	
	
	public void mButtonRelease ()
	{
		if(!enabled) return;
		
		OtherObject.transform.localScale = _scale;
	}
}
