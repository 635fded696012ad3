/*
 * Game entity that also exposes an empire.
 */
using Cyrotor;

public
interface IGameEntityWithEmpire : IGameEntity
{
    Empire Empire { get; }
}
