/*
 * Billboards the object: each frame it takes the camera's forward and up. It falls back to
 * Camera.main when none is assigned, and logs once in Start if neither exists.
 */
using P8Core;
using UnityEngine;

public class FacingCamera : P8Component 
{
    public Camera m_Camera;

	protected override void Start ()
	{
		base.Start();
		
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }
        
        if ( m_Camera == null )
        {
        	Debug.Log("Facing Camera = NULL");
        }
	}
	
    protected override void Update ()
    {
		base.Update();
		
        if ( m_Camera != null )
        {            
            transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
                         m_Camera.transform.rotation * Vector3.up);
        }
    }
    
}
