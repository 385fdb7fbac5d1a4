/*
 * On Start, sets the PLAY_LIFT_ANIMATION flag on the light board to true.
 */
using UnityEngine;

public class PrepareSKing : MonoBehaviour 
{
	void Start()
	{
		ConfigServer.SINGLETON.LightBoard.SetBool(GLOBALS.PLAY_LIFT_ANIMATION,true);
	
	}
}
