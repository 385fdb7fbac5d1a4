using P8Core;

/// <summary>A component that steers an avatar (its Owner is switched off while the avatar cannot be steered).</summary>
public interface IMovementDescriptor
{
	/// <summary>
	/// AvatarManager switches this off while the keyboard steers the avatar.
	/// </summary>
	P8Component Owner { get; }
}
