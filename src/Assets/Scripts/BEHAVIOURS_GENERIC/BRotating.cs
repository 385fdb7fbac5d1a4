/*
 * Spins the object about its Y axis by Speed degrees per second of TimeServer.DeltaTime.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Time;

public class BRotating : P8Component
{
	
	public int Speed;

	#region Component implementation
	protected override void Update ()
	{
		base.Update ();
		
		transform.Rotate (0, Speed * TimeServer.DeltaTime, 0);
	}
	#endregion
}
