/*
 * On Awake, hides the seal once the robbed-pet count on the light board is above zero.
 */
using UnityEngine;

public class ShowSeal : MonoBehaviour {

	public GameObject Seal;
	
	// Use this for initialization
	void Awake () {
		int pets = 0;
		ConfigServer.SINGLETON.LightBoard.GetInt(GLOBALS.ROBBED_PET_TIMES, ref pets);
		if(pets>0)
		{	
			Seal.SetActive(false);
		}
	}
}
