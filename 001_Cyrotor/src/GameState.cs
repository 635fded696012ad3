using Cyrotor.Unity.Framework;

/// <summary>
/// Base of the states of the game's client and server.
/// </summary>
public abstract class GameState : FiniteState
{
}
