/// <summary>
/// Contract that ends a turn and tracks the last game client state.
/// </summary>
public
interface IEndTurnControl
{
    GameClientState LastGameClientState { get; }

    void NotifyOnGameClientStateChange(GameClientState gameClientState);

    bool EndTurn();
}
