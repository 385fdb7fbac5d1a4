using UnityEngine;
using P8Core;

public class CleanCoreScenesStack : MonoBehaviour {

	// Use this for initialization
	void OnEnable()
	{
		// Clears the scene stack on every enable, not only the first.
		Core.SINGLETON.CleanScenesStack();
	}


}
