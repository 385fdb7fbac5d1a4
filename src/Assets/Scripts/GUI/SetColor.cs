/*
 * Stores a color from the inspector; Start only defers to the base class.
 */
using UnityEngine;

public class SetColor : P8Core.P8Component
{
	public Color MainColor;

	protected override void Start ()
	{
		base.Start ();
	}

}
