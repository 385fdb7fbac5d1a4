/*
 * Shows or hides an expression icon above the object. If no Balloon is assigned, Start
 * instantiates the ICON_QUAD prefab as a child, caches its SpriteComponent and hides it.
 * SetExpression then shows it with a frame, and QuitExpression hides it.
 */
using System;
using UnityEngine;

public class SettingExpression : MonoBehaviour 
{	
	public SpriteComponent ExpressionIcon;
	public GameObject Balloon;
	
	void Start()
	{
        // Cache and instantiate balloon
        if (Balloon == null )
        {
	        Balloon = UnityEngine.Object.Instantiate( GridPrefabsServer.SINGLETON["ICON_QUAD"]);
       	 	ExpressionIcon = Balloon.GetComponent<SpriteComponent>();
       	 	Balloon.transform.parent = transform;
       	 	Balloon.transform.localPosition = new Vector3( 0.5f, 1.0f, -0.1f );
        	
        	QuitExpression();
        }
	}
	
	public void SetExpression( string frame )
	{
		if( Balloon != null )
		{
			Balloon.SetActive( true );
			ExpressionIcon.ChangeFrame( frame, false );
        }   
	}
	
	public void QuitExpression()
	{
	   	if( Balloon != null )
		{
			Balloon.SetActive( false );
        }   
	}
}
