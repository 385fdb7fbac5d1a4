/*
 * Plays a rewarded video ad when the button is released and one is available, and after a
 * successful view credits the attached free item's credits to the first player's wallet and
 * reports the item as used. Sound is muted for the ad and restored in the completion callback only
 * if it was on before.
 */
using UnityEngine;
using P8Core.P8Log;
using P8Core.P8GUI;
using P8Core.P8Input;
using P8Core.P8Sound;

public class BPlayVungle : MonoBehaviour, IButton
{
	public FreeItem Item;
	
	public void mButtonDown(Press press)
	{
	}
	
	public void mButtonRelease()
	{
	}
	
	public void mButtonUp(Press press)
	{
		if (VungleServer.SINGLETON.IsVideoAvailable)
		{
			if (LogServer.Enable)
				LogServer.SINGLETON.Log(this, "Play video");
						
			// A missing sound server counts as already muted, so the callback then never calls
			// Unmute.
			bool wasMute = (SoundServer.SINGLETON == null || SoundServer.SINGLETON.IsMute);
			if (!wasMute)
				SoundServer.SINGLETON.Mute();
			
			VungleServer.SINGLETON.PlayAd((bool success) => {
				if (SoundServer.SINGLETON != null && !wasMute && SoundServer.SINGLETON.IsMute)
					SoundServer.SINGLETON.Unmute();
				
				// killed this gui
				if (success && this != null && enabled && Item != null)
				{
					FlurryManager.LogEvent(FLURRY_EVENTS.PLAY_VUNGLE, false);
					PlayersServer.SINGLETON.Player0.IncreaseWallet(Item.Credits);

					if (FreeItemsManager.SINGLETON != null)
						FreeItemsManager.SINGLETON.UsedItem(Item);
				}
			});
		}
		else
		{
			if (LogServer.Enable)
				LogServer.SINGLETON.Log(this, "Video not available");
		}
	}
}
