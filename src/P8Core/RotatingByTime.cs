using UnityEngine;
using P8Core.P8Time;

namespace P8Core
{
	/// <summary>Turns its object round its Z axis, RotationAngles degrees per second of game time.</summary>
	public class RotatingByTime : P8Component
	{
		public float RotationAngles = 90f;

		protected override void Update()
		{
			base.Update();
			transform.Rotate(Vector3.forward, RotationAngles * TimeServer.DeltaTime);
		}
	}
}
