/*
 * FinishLevel sends mKill to this GameObject; no receiver is required.
 */
using UnityEngine;
using P8Core;

public class DestroyOnFinishLevel : MonoBehaviour
{
	
	public void FinishLevel()
	{
		base.SendMessage("mKill", SendMessageOptions.DontRequireReceiver );
	}
}
