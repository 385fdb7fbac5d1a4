/*
 * On Start, writes zero to the persistent setting keyed by GLOBALS.IOS_DEVICE.
 */
using UnityEngine;

public class iOSDeviceDetection : P8Core.P8Component {

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		ConfigServer.SINGLETON.PersistentBoard.SetInt (GLOBALS.IOS_DEVICE, 0);
	}
}
