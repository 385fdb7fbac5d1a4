/*
 * Holds the data of one collectible picture: its type, the stars needed to unlock it, its ID, a
 * new flag starting false and an alert flag starting true.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;
using P8Core.P8Input;

public class Pic : P8Component
{
	public enum PicTypes
	{
		Ship,
		Enemy,
		Ally,
	}
	public int StarsToUnlock;
	public string PicID = string.Empty;
	public PicTypes PicType;
	private bool _isNew;
	public bool ShowAlert
	{
		get
		{
			return _alert;
		}
		set
		{
			_alert = value;
		}
	}

	private Pic()
	{
		_isNew = false;
	}
	
	public bool IsNew
	{
		get
		{
			return _isNew;
		}
		set
		{
			_isNew = value;
		}
	}
	
	public string LocalizedKey
	{
		get
		{
			// Upper-cased ID, used as the localization key.
			return PicID.ToUpper();
		}
	}
	
	bool _alert = true;
}
