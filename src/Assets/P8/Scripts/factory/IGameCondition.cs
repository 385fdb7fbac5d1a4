/// <summary>A rule of the level set on the Grid (time limit, fuel, ...), started and ended with the mission.</summary>
public interface IGameCondition
{
	void Initialize();
	void Release();
}
