using UnityEngine;

namespace P8Core.P8Input
{
	/// <summary>A stretch of a finger's drag, between two screen points.</summary>
	public struct MovementStruct
	{
		public Vector2 start;
		public Vector2 end;

		public MovementStruct(Vector2 start, Vector2 end)
		{
			this.start = start;
			this.end = end;
		}

		/// <summary>The point of the rose the finger went towards: the axis it moved most along.</summary>
		public RoseDirection GetRoseDirection()
		{
			Vector2 delta = end - start;
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				return delta.x > 0f ? RoseDirection.EAST : RoseDirection.WEST;
			return delta.y > 0f ? RoseDirection.NORTH : RoseDirection.SOUTH;
		}
	}
}
