/*
 * Records the scene at Start. Once that scene has no subscene left, it calls GoBack a single time
 * and removes itself; while another scene is current it only logs, once per frame.
 */
using UnityEngine;
using P8Core;

public class GoBackOnNoSubscene : MonoBehaviour
{
	private bool _goneBack;
	private string _currentScene;
	
	private void Start()
	{
		_currentScene = Core.SINGLETON.CurrentScene;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_currentScene.Equals(Core.SINGLETON.CurrentScene)) // misma escena
		{
			if( string.IsNullOrEmpty( Core.SINGLETON.CurrentSubScene) )
			{
				if( !_goneBack)
				{
					_goneBack = true;
					Core.SINGLETON.GoBack();
					Destroy(this);
				}
			}
		}
		else
		{
			Debug.Log("Current Scene<"+Core.SINGLETON.CurrentScene+"> !=  MyScene<"+_currentScene+">");
		}
	}
}
