/*
 * Needs a GridController and a Portal on the same object and looks up the Portal once, on first
 * access.
 */
using UnityEngine;
using P8Core;

[RequireComponent
   (typeof(GridController),
    typeof(Portal))]
public class PortalAbsortion : P8Component
{
	Portal _portal;
	Portal Portal
	{
		get
		{
			if(_portal == null)
			{
				_portal = GetComponent<Portal>();
			}
			return _portal;
		}
	}
}
