using UnityEngine;
using P8Core;

/// <summary>
/// Sprite animation by time, usefull to control the update of animation
/// and it't possible to let the animation on frame
/// </summary> 
public class SpriteAnimationByTime : P8Component
{
	public SpriteAnimation _spriteAnimation = null;
	public bool FreezeAnimation = false; //No puedo animar la pieza.
	public string AnimationToPlay = string.Empty;
	public float TimeToPlay = 1.0f; //How many time it is to update the animation.

	public struct TFreezeMsgData
	{
		public bool Freeze;

		public string AnimPlay;
	}

	private SpriteAnimation SpriteAnimation
	{
		get 
		{
			if (_spriteAnimation == null)
			{
				_spriteAnimation = GetComponent<SpriteAnimation>();
			}
			return _spriteAnimation;
		}
	}


	protected override void Start ()
	{   
		base.Start ();
	}

	void FreezeAnimationMsg(SpriteAnimationByTime.TFreezeMsgData msgData)
	{
		FreezeAnimation = msgData.Freeze;
		
		// An empty AnimPlay only changes the freeze flag and leaves the current animation playing.
		if(msgData.AnimPlay != string.Empty)
		{
		
			SpriteAnimation.PlayAnim(msgData.AnimPlay);
		}
	}

	protected override void Update ()
	{
		base.Update ();
		// Copied every frame, so a change to TimeToPlay takes effect on the next frame.
		TimeToUpdate = TimeToPlay;
	}

	protected override void UpdateByTime(float time)
	{
		base.UpdateByTime (time);
		// While frozen, timed ticks skip PlayAnim, so the sprite holds its frame.
		if(FreezeAnimation == false) 
		{ 
			SpriteAnimation.PlayAnim(AnimationToPlay);
		}
	}	
}
