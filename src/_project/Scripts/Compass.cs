/*
 * Slows the whole game while the item is active. It multiplies Time.timeScale by 0.1, schedules a
 * reset to 1 after the item duration and gives the owner's TimeToGo the same factor. Deactivation
 * divides TimeToGo back and releases the effect.
 */
using UnityEngine;

public class Compass : ItemPower 
{
	private GameObject _effect;
	private float _scale = 0.1f;

	public override void ActivateItem(Avatar avatar, Item owner)
	{
		Invoke("RestoreTimeScale", owner.ItemDuration);

        Time.timeScale *= _scale;
        // Gives the owner's TimeToGo the same 0.1 factor, so 0.5 becomes 0.05; DeactivateItem
        // divides it back.
        avatar.GridController.TimeToGo *= _scale;

        var otherAvatars = AvatarManager.SINGLETON.AvatarsInGame;

        for (int i = 0; i < otherAvatars.Count; i++ )
        {
            if (otherAvatars[i] != avatar)
            {
                Feedback(otherAvatars[i], owner.ItemDuration);
            }
        }
	}

	public override void DeactivateItem(Avatar avatar, Item owner) 
	{
        avatar.GridController.TimeToGo /= _scale;

		if(_effect != null)
			P8Utils.FactoryRelease(_effect);
		_effect = null;
	}

	private void RestoreTimeScale()
	{
		Time.timeScale = 1f;
	}

	public void Feedback(Avatar avatar, float time)
	{
		_effect = ParticlesServer.SINGLETON["ITEM_BREAKER"];
		P8Utils.FactoryRelease(_effect, time);
		_effect.SendMessage("mFollow", avatar.transform, SendMessageOptions.DontRequireReceiver);
		_effect.BroadcastMessage("mInvertGrowAt", time - 0.5f, SendMessageOptions.DontRequireReceiver);
	}
}
