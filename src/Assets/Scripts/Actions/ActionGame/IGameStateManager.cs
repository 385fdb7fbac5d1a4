/// <summary>Runs the game states: moves to the current state's next one, or to a given one.</summary>
public interface IGameStateManager
{
    void ChangeState();
    void ChangeState(GameState newState);
}
