/*
 * Contract for updates tied to a game state type constrained to GameState.
 */
using Cyrotor.Unity.Framework;

public
interface IGameStateUpdatable<T>
    where T : GameState
{
    void Update(GameInterface gameInterface);
}
