using UnityEngine;
using P8Core.P8Time;
using P8Core.P8Sound;

public class PauseGame : MonoBehaviour {

	public bool PauseMusic = false;

	// Use this for initialization
	void Start ()
	{
		SoundServer.SINGLETON.PauseMusic(PauseMusic);
		TimeServer.Pause();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroying always unpauses music, whatever PauseMusic was.
	/// </summary>
	void OnDestroy()
	{
		SoundServer.SINGLETON.PauseMusic(false);
		TimeServer.Resume();
		
	}
}
