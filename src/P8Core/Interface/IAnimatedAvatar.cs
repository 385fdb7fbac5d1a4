namespace P8Core.Interface
{
	/// <summary>Marks a component that animates an avatar's body.</summary>
	public interface IAnimatedAvatar
	{
	}
}
