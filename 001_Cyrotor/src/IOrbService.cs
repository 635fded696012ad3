/*
 * Declares the orb service contract. Two events report orb changes and collections, and a
 * read-only collection lists spawn positions. Methods cover seeded spawn preselection,
 * distribution, bulk quantity changes, collection by an army, value lookup and spawn tile removal.
 */
using System;
using System.Collections.ObjectModel;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

public interface IOrbService : IService
{
	event EventHandler<OrbChangeEventArgs> OrbChange;

    event EventHandler<OrbsCollectedEventArgs> OrbsCollected;
    
    ReadOnlyCollection<WorldPosition> OrbSpawns { get; }

    void PreselectOrbSpawns(int seed);

    void DistributeOrbs();

    /// <summary>
    /// Positions and quantities arrive as two separate arrays rather than as paired records.
    /// </summary>
    void ApplyOrbsChange(WorldPosition[] worldPositions, int[] orbsQuantity);

    void CollectOrbsAtPosition(WorldPosition worldPosition, Army army, Empire empire);

    int GetOrbValueAtPosition(WorldPosition worldPosition);

    void RemoveSpawnTileAtWorldPosition(WorldPosition worldPosition);

    void CheckArmiesOverOrbsAfterDistribution();
}
