using UnityEngine;

public class StopMusic : MonoBehaviour {

	// Use this for initialization
	void OnEnable ()
	{
		P8Core.P8Sound.SoundServer.SINGLETON.StopMusic();		
	}
}
