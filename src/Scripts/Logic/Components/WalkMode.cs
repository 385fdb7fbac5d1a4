/// <summary>How a grid walker is moving; flags, so a listener can ask for several at once.</summary>
[System.Flags]
public enum WalkMode
{
	Idle = 1,
	Walk = 2,
	Run = 4,
	Hurry = 8
}
