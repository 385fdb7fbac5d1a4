/*
 * Plays a named sprite animation while the walking state matches one of the selected walk modes,
 * and disables an optional component during that time. The walking state comes from the mesh
 * animation component when the object is enabled and is cleared on disable.
 */
using UnityEngine;

public class AnimateOnWalkState : MonoBehaviour
{
	public PacmanMeshAnimations PacmanRobotMeshAnimation;
	public string AnimationToPlay = string.Empty;
	public IPacmanWalkingState PacmanWalkingState;
	public SpriteAnimation _spriteAnimation;
	private SpriteAnimation SpriteAnimation
	{
		get
		{
			if (_spriteAnimation == null)
			{
				_spriteAnimation = this.GetComponent<SpriteAnimation>();
			}
			return _spriteAnimation;
		}
	}
	public MonoBehaviour ComponentToDisableOnPlay;
	public WalkMode WalkingMode;
	void OnEnable()
	{
		if (PacmanRobotMeshAnimation != null)
		{
			PacmanWalkingState = PacmanRobotMeshAnimation;
		}
	}
	void OnDisable()
	{
		PacmanWalkingState = null;
	}
	void Update()
	{
		// WalkingMode is tested as a bit mask, so any shared flag with the current walk state
		// counts as a match. While no state is set, the component is re-enabled each frame.
		if(PacmanWalkingState != null && (WalkingMode & PacmanWalkingState.WalkState) != 0)
		{
			if (ComponentToDisableOnPlay)
			{
				ComponentToDisableOnPlay.enabled = false;
			}
			SpriteAnimation.PlayAnim(AnimationToPlay);
			
		}else if (ComponentToDisableOnPlay){
			ComponentToDisableOnPlay.enabled = true;
		}
	}
}
