using UnityEngine;

/// <summary>
/// This component works with the mission logos for transitions
/// </summary>
public class LogoSceneController : MonoBehaviour {

   /// <summary>
	/// The name of the scene to load.
	/// </summary>
	public string SceneToGo;

	/// <summary>
	/// Serializable, so Time and Logo can be set per entry in the Inspector.
	/// </summary>
	[System.Serializable]
	public class LogoInfo {
		// the time to show the logo
		public float Time;
		public GameObject Logo;
	}

	/// <summary>
	/// The logos time array and images.
	/// </summary>
	public LogoInfo[] Logos;

	// Images counter
	int _currentIndexLogo;

	/// <summary>
	/// Time to transition.
	/// </summary>
	public float TimeToExit = 2;

	// Use this for initialization
	void Start () {

		// Disable all the logo
		for (int i = 0; i < Logos.Length; i++) {
			// Every logo starts hidden, so only the one EnableLogo turns on is visible.
			Logos[i].Logo.SetActive(false);
		}

		// Activate the first the logo
		_currentIndexLogo = 0;
		// Set timeout to next logo if current exists.
		EnableLogo (_currentIndexLogo, true);
	}

	/// <summary>
	/// Returns false for a null array or an out-of-range index, and OnLogo treats false as the end
	/// of the sequence. Enabling a logo schedules OnLogo after that logo's Time, in seconds.
	/// </summary>
	bool EnableLogo (int index, bool enable){
		if (Logos == null) {
			return false;
		}
		if (index < 0 || index >= Logos.Length) {
			return false;
		}

		// Disable/enable image
		Logos[index].Logo.SetActive(enable);

		// Preapre the next logo
		if (enable) {
         P8Core.P8Time.TimeServer.SINGLETON.addAlarm (this, Logos[index].Time, false, OnLogo);
		}

		return true;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Event with the end of the time to show the logo.
	/// </summary>
	/// <param name="data">Data.</param>
   void OnLogo(P8Core.P8Time.IAlarmData data) {
		// Stop for the moment. 
		EnableLogo(_currentIndexLogo, false);
		// No more images to show. We go to another scene.
		if(!EnableLogo(++_currentIndexLogo, true)) {
         // Let's go closethe current scene
         P8Core.Core.SINGLETON.PopScene();
         P8Core.Core.SINGLETON.LoadScene(SceneToGo, 0);
		}
	}

	// Debuggin
	public override string ToString ()
	{
		return "LogSceneController";
	}
} // /LogoSceneController
