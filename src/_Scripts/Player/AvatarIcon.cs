/*
 * Resolves IconTransform in Start: if unassigned, it falls back to the first child, and stays null
 * when there are no children.
 */
using P8Core;
using UnityEngine;
using P8Core.P8Input;
using P8Core.P8Display;

public class AvatarIcon : P8Component
{	
	public Transform IconTransform;
	
    protected override void Start()
    {
		base.Start();
		
        if ( IconTransform == null )
        {
            int count = transform.childCount;
            if ( count > 0 )
            {
                IconTransform = transform.GetChild(0);
            }
        }
    }
}
