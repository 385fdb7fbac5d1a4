/*
 * Slows the owner's opponents while the item is active. Activation collects every non-invulnerable
 * avatar other than the owner, doubles its GridController.TimeToGo and attaches a following
 * particle effect with a timed alarm. Deactivation halves TimeToGo back and runs any pending
 * alarms. Both calls share the affected-avatar list and the alarm list. DeactivateItem must
 * therefore follow ActivateItem on the same instance to undo exactly the avatars that were
 * changed.
 */
using System.Collections.Generic;

using UnityEngine;

using P8Core.P8Sound;
using P8Core.P8Time;

public class Breaker : ItemPower
{
	public string ExplosionParticleSystem;
	private float _speedFactor = 2.0f;

	private List<Avatar> _avatarsAffected = new List<Avatar>();
	private List<IAlarmData> _alarms = new List<IAlarmData>();
	public override void ActivateItem(Avatar AvatarOwner, Item owner)
    {
        if (AvatarOwner != null)
        {
			_avatarsAffected.Clear();
			_alarms.Clear();
			for (int i = 0; i < AvatarManager.SINGLETON.AvatarsInGame.Count; i++)
			{
				if (!AvatarManager.SINGLETON.AvatarsInGame[i].IsInvulnerable && AvatarManager.SINGLETON.AvatarsInGame[i] != AvatarOwner)
				{
					_avatarsAffected.Add(AvatarManager.SINGLETON.AvatarsInGame[i]);
				}
			}

			for(int i = 0; i < _avatarsAffected.Count; ++i)
			{
				_alarms.Add(Feedback(_avatarsAffected[i], owner.ItemDuration));
				// With a factor of 2, a TimeToGo of 0.3 becomes 0.6; DeactivateItem multiplies by
				// 0.5 to bring it back to 0.3.
				_avatarsAffected[i].GridController.TimeToGo *= _speedFactor;
			}

			if(_avatarsAffected.Count > 0)
			{
				SoundServer.SINGLETON.PlaySound("FrostheneON");
			}
        }
    }

    public override void DeactivateItem(Avatar AvatarOwner, Item owner)
    {
		float speed = 1.0f / _speedFactor;
		for (int i = 0; i < _avatarsAffected.Count; ++i)
		{
			if (_avatarsAffected[i] != null)
			{
				_avatarsAffected[i].GridController.TimeToGo *= speed;
			}
		}
		_avatarsAffected.Clear();

		// Drains the alarms from the front. Each alarm's unfreeze callback is run directly, then
		// the alarm is passed to AlarmData.DeactivateAlarm and removed from the list.
		while (_alarms.Count > 0)
		{
			IAlarmData data = _alarms[0];
			AlarmPlayUnfreeze(data);
			AlarmData.DeactivateAlarm(ref data);
			_alarms.RemoveAt(0);
		}
    }

	public IAlarmData Feedback(Avatar avatar, float time)
	{
		GameObject system = ParticlesServer.SINGLETON[ExplosionParticleSystem];
		P8Utils.FactoryRelease(system, time);
		system.SendMessage("mFollow", avatar.transform, SendMessageOptions.DontRequireReceiver);

		// The alarm is set half a second before the item duration, so the unfreeze effect and
		// sound start just ahead of the end.
		return TimeServer.SINGLETON.addAlarm(system, time - 0.5f, false, AlarmPlayUnfreeze, true);
	}

	private void AlarmPlayUnfreeze(IAlarmData data)
	{
		GameObject system = data.owner as GameObject;
		if (system != null)
		{
			system.GetComponent<FreezeEffect>().mUnfreeze();
			SoundServer.SINGLETON.PlaySound("FrostheneOFF");
		}
		P8Utils.FactoryRelease(system);
	}
}
