/// <summary>Tells how its grid walker is moving.</summary>
public interface IPacmanWalkingState
{
	WalkMode WalkState { get; }
}
