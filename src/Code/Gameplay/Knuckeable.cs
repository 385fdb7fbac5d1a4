/*
 * Knock-out behaviour for a game object. mKnockOut, or the static KnockOut helpers, disable every
 * movement descriptor's owner and the listed behaviours, then play a particle and sound and raise
 * OnKnocked. The timed update set to KnockOut_Time later undoes all of it and raises OnUnknocked.
 * Disabling the component also reverses a knock-out, and win, lose or pause stop the sound.
 */
using UnityEngine;
using P8Core;
using P8Core.P8Sound;

public class Knuckeable : P8Component
{
	#region OBSERVER
	public delegate void KnuckeableHandler(Knuckeable owner);
	public event KnuckeableHandler OnKnocked;
	public event KnuckeableHandler OnUnknocked;
	#endregion

	bool _isKnockedOut;
	public bool IsKnockedOut 
	{
		get
		{
			return _isKnockedOut;
		}
		private set
		{
			_isKnockedOut = value;
		}
	}


	public string PrefabParticle;
	public float KnockOut_Time = 5f;
	public string Sound = "KORobot";
	public MonoBehaviour[] ToDisableOnKnockedOut;

	protected override void Start ()
	{
		base.Start ();
		// Movement descriptors are gathered once at start, and Knock and Unknock toggle the same
		// set.
		_movementDescriptors = P8Utils.GetInterfaces<IMovementDescriptor>(this);
	}

	/// <summary>
	/// Message name that Push and KnockOut(Avatar) send, so it must match the mKnockOut method
	/// name.
	/// </summary>
	public static string KnockOutMessageName = "mKnockOut";

	public void mKnockOut()
	{
		// A disabled component or an already knocked-out object ignores new knock-outs, so the
		// timer is not restarted.
		if (!enabled)
		{
			return;
		}
		if(!IsKnockedOut)
		{
			Knock();
		}
	}
	IMovementDescriptor[] _movementDescriptors;
	AudioSource _audio;
	private void Knock()
	{
		if(!IsKnockedOut)
		{
			IsKnockedOut = true;
			foreach(IMovementDescriptor item in _movementDescriptors)
			{
				item.Owner.enabled = false;
			}

			// Arms the timed update to fire KnockOut_Time seconds from now; that call runs
			// Unknock. The particle is given the same lifetime.
			TimeToUpdate = KnockOut_Time;
			ResetUpdatedTime();
			ParticlesServer.SINGLETON.PlayAndReleaseParticle("KNOCKOUT", transform, false, KnockOut_Time);

			_audio = SoundServer.SINGLETON.PlaySound(Sound);

			if (ToDisableOnKnockedOut != null)
			{
				for (int i = 0; i < ToDisableOnKnockedOut.Length; i++)
				{
					ToDisableOnKnockedOut[i].enabled = false;
				}
			}

			if (OnKnocked != null)
			{
				OnKnocked(this);
			}
		}
	}

	private void Unknock()
	{
		if(IsKnockedOut)
		{
			foreach(IMovementDescriptor item in _movementDescriptors)
			{
				item.Owner.enabled = true;
			}
			IsKnockedOut = false;

			if (ToDisableOnKnockedOut != null)
			{
				for (int i = 0; i < ToDisableOnKnockedOut.Length; i++)
				{
					ToDisableOnKnockedOut[i].enabled = true;
				}
			}

			if (OnUnknocked != null)
			{
				OnUnknocked(this);
			}
			StopSound();
		}
	}

	public void mWin()
	{
		StopSound();
	}
	public void mLose()
	{
		StopSound();
	}
	private void StopSound()
	{
		SoundServer.SINGLETON.StopSound(ref _audio);
	}
	public override void OnPause ()
	{
		base.OnPause ();
		StopSound();
	}

	/// <summary>
	/// The timed update is only meaningful while knocked out, when it ends the knock-out.
	/// </summary>
	protected override void UpdateByTime (float timePassed)
	{
		base.UpdateByTime (timePassed);
		if(IsKnockedOut)
		{
			base.UpdateByTime (timePassed);
			Unknock();
		}
	}
	void OnDisable()
	{
		// Disabling the component mid knock-out restores movement and listed behaviours, so the
		// object is not left frozen.
		Unknock();
	}

    public static void KnockOut(Avatar knocked)
    {
        // Sent as a message with DontRequireReceiver, so avatars without this component are
        // ignored instead of logging an error.
        knocked.SendMessage(KnockOutMessageName, SendMessageOptions.DontRequireReceiver);
    }

    public static void KnockOut(Knuckeable knocked)
    {
        knocked.mKnockOut();
    }
}
