/*
 * On Awake, hides the reset button when the wallet is below the configured minimum credits for
 * playing.
 */
using UnityEngine;

public class ShowReset : MonoBehaviour {

	public GameObject ResetButton;

	// Use this for initialization
	void Awake () {
		int money = 0;
		ConfigServer.SINGLETON.LightBoard.GetInt("CREDITS_MIN_FOR_PLAYING", ref money);
		if(AvatarManager.SINGLETON.Player0.Player.Wallet < money)
		{	
			ResetButton.SetActive(false);
		}
	}
}
