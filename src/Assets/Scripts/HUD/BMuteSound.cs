/*
 * Mute toggle button whose icon mirrors the sound server's mute state. The icon is refreshed on
 * Start, on enable and in every Update, so mute changes made elsewhere also show. Releasing the
 * button flips the state and sets the matching icon at once.
 */
using UnityEngine;
using P8Core.P8GUI;
using P8Core.P8Input;

public class BMuteSound : P8Core.P8Component, IButton
{

	public Material VolumeOnIcon;
	public Material VolumeOffIcon;
	public GameObject Icon;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		if (P8Core.P8Sound.SoundServer.SINGLETON.IsMute)
		{
			Icon.GetComponent<Renderer>().material = VolumeOffIcon;
		}
		else
		{
			Icon.GetComponent<Renderer>().material = VolumeOnIcon;
		}
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		if (P8Core.P8Sound.SoundServer.SINGLETON.IsMute)
		{
			Icon.GetComponent<Renderer>().material = VolumeOffIcon;
		}
		else
		{
			Icon.GetComponent<Renderer>().material = VolumeOnIcon;
		}
	}

	/// <summary>
	/// Sets the icon as soon as the object is enabled, before the next Update.
	/// </summary>
	void OnEnable()
	{
		if (P8Core.P8Sound.SoundServer.SINGLETON.IsMute)
		{
			Icon.GetComponent<Renderer>().material = VolumeOffIcon;
		}
		else
		{
			Icon.GetComponent<Renderer>().material = VolumeOnIcon;
		}
	}
	
	#region IButton Members
	
	public void mButtonDown(Press press)
	{
	}
	
	public void mButtonUp(Press press)
	{
		// A disabled component ignores the release, leaving the mute state unchanged.
		if (! this.enabled)
			return;
			if (P8Core.P8Sound.SoundServer.SINGLETON.IsMute)
			{
				P8Core.P8Sound.SoundServer.SINGLETON.Unmute();
				Icon.GetComponent<Renderer>().material = VolumeOnIcon;
			}
			else
			{
				P8Core.P8Sound.SoundServer.SINGLETON.Mute();
				Icon.GetComponent<Renderer>().material = VolumeOffIcon;
			}
	}

	public void mButtonRelease()
	{
	}

	#endregion
}
