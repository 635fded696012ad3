/*
 * Base contract for game entities, which are identified by a GUID.
 */
using UnityEngine;

using Cyrotor;

public
interface IGameEntity
{
    GameEntityGUID GUID { get; }
}
