/*
 * A pressable button that plays the AnimationOnPlay clip on its SpriteAnimation on button down,
 * while release and up do nothing. The private helpers switch the two one-way color fades so at
 * most one is enabled, and mNoFades turns both off.
 */
using P8Core.P8Input;
using UnityEngine;

public class SootBehaviour : MonoBehaviour, P8Core.P8GUI.IButton
{
	public SpriteAnimation SpriteAnimation;
	public MaterialColorTransitionOneWay FadeIn;
	public MaterialColorTransitionOneWay FadeOut;

	public string AnimationOnPlay = string.Empty;
	
	private void mPlayAnim( string animation )
	{
		SpriteAnimation.PlayAnim(animation);
	}
	
	private void mFadeOut( float time )
	{
		FadeOut.Time = time;
		
		this.FadeIn.enabled = false;
		this.FadeOut.enabled = true;
	}
	
	private void mFadeIn( float time )
	{
		FadeIn.Time = time;
		
		this.FadeIn.enabled = true;
		this.FadeOut.enabled = false;
	}
	
	private void mNoFades()
	{
		this.FadeIn.enabled = false;
		this.FadeOut.enabled = false;
	}
	
	#region IButton implementation
	
	public void mButtonDown (Press press)
	{
		this.SpriteAnimation.PlayAnim(AnimationOnPlay);
	}

	public void mButtonRelease ()
	{
	}

	public void mButtonUp (Press press)
	{
	}
	
	#endregion
}
