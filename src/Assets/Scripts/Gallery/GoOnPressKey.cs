using UnityEngine;

public class GoOnPressKey : MonoBehaviour {

	public KeyCode Key;
	public string SceneToGo;
	
	// Update is called once per frame
	void Update () 
	{
		// GetKeyDown is true only on the press frame, so a held key loads once.
		if(Input.GetKeyDown(Key))
		{
			P8Core.Core.SINGLETON.LoadScene(SceneToGo);
		}
	}
}
