/*
 * Holds a single HasDepth flag, which is true by default.
 */
using UnityEngine;

public class ICombinable : MonoBehaviour 
{
	public bool HasDepth = true;
}
