/*
 * Switches the main menu's sub-scene when the shared MAIN_SECTION value changes. Start loads
 * SMainMenu and records it. Each Update compares the board value with the last one seen and, on a
 * change, replaces the sub-scene and glides the camera to that section over 0.8 s.
 */
using UnityEngine;

public class MainSectionManaging : P8Core.P8Component {

	public Camera MainCamera;
	// Use this for initialization
	protected override void Start()

	{
		base.Start();
		P8Core.Core.SINGLETON.AddSubScene("SMainMenu");
		ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION] = "SMainMenu";
		_actualScene = ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION];
	
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		if(ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION] != _actualScene)
		{	
			_actualScene = ConfigServer.SINGLETON.LightBoard[GLOBALS.MAIN_SECTION];
			P8Core.Core.SINGLETON.RemoveSubScene();
			P8Core.Core.SINGLETON.AddSubScene(_actualScene);
			StartCoroutine(UTILS.CoPosition(MainCamera.transform, MainCamera.transform.localPosition, GetNewCamPosition(_actualScene), 0.8f));
		}
	    
	}
	private string _actualScene;
	private Vector3 GetNewCamPosition(string scene)
	{
		// SGallery puts the camera at x -100, SShop at x +100, and any other scene at x 0, all at
		// z -10.
		Vector3 newPos = new Vector3(0,0,-10);
		switch(scene)
		{
		case "SGallery":
			newPos -= new Vector3(100,0,0);
			break;
		case "SShop":
			newPos += new Vector3(100,0,0);
			break;
		default:
			newPos = new Vector3(0,0,-10);
			break;
		}

		return newPos;

	}
	
}
