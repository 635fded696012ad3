/*
 * Service contract for roads indexed by ushort. Roads are registered and unregistered by index,
 * cities connect and disconnect under a movement capacity, and events report when a road is
 * registered, unregistered or modified.
 */
using System;
using Cyrotor.Unity.Framework;

public
interface ICadasterService : IService, IDumpable
{
    event EventHandler<RoadEventArgs> RoadRegistered;

    event EventHandler<RoadEventArgs> RoadUnregistered;

    event EventHandler<RoadEventArgs> RoadModified;

    int Count { get; }

    Road this[ushort index] { get; }

    ushort[] Connect(City city, PathfindingMovementCapacity movementCapacity, bool proxied);

    void Disconnect(City city, PathfindingMovementCapacity movementCapacity, bool cityAboutToBeDestroyed);

    Road GetRoadByIndex(ushort index);

    void Register(ushort index, Road road);

    void RefreshCadasterMap();

    void Unregister(ushort index);
}
