/*
 * Sets up the main-menu buttons on Awake. On first play it points Play at SIntro, hides Gallery
 * and Shop, and resets the wallet to the starting credits. On later runs Gallery and Shop show
 * only with more than two stars. The rate button appears when the game is unrated and not in the
 * tutorial.
 */
using UnityEngine;

public class MenuButtonsManager : MonoBehaviour {

	public GameObject PlayButton;
	public GameObject GALLERY;
	public GameObject SHOP;
	public GameObject RATE;

	// Use this for initialization
	void Awake () {
		RATE.SetActive (false);
		bool firstTimePlaying = true;
		ConfigServer.SINGLETON.PersistentBoard.GetBool (GLOBALS.FIRST_TIME_PLAYING, ref firstTimePlaying);
		// The flag is cleared right after it is read, so the first-play branch runs once.
		ConfigServer.SINGLETON.PersistentBoard.SetBool (GLOBALS.FIRST_TIME_PLAYING, false);
		if (firstTimePlaying)
		{
		
			PlayButton.GetComponent<AnimationOnPlay>().SceneToLoad = "SIntro";
			GALLERY.SetActive (false);
			SHOP.SetActive (false);
			
			int startCredits = 1000;
			ConfigServer.SINGLETON.LightBoard.GetInt ("CREDITS_ON_INI", ref startCredits);
			int size = PlayersServer.SINGLETON.Player0.Wallet;
			// Removing the whole balance and then adding startCredits sets the wallet to exactly
			// that amount; for example, 250 becomes 1000 by default.
			PlayersServer.SINGLETON.Player0.DecreaseWallet (size);
			PlayersServer.SINGLETON.Player0.IncreaseWallet (startCredits);
			PlayersServer.SINGLETON.Player0.SaveWalletInDB ();
		}
		else
		{
			int stars = 0;
			ConfigServer.SINGLETON.PersistentBoard.GetInt ("TOTAL_STARS", ref stars);
			bool buttonsActive = stars > 2;
				
			GALLERY.SetActive (buttonsActive);
			SHOP.SetActive (buttonsActive);
		}

		bool rated = false;
		ConfigServer.SINGLETON.PersistentBoard.GetBool ("RATED", ref rated);
		if(! rated && ! LevelServer.SINGLETON.IsTutorial)
				RATE.SetActive(true);

	}
}
