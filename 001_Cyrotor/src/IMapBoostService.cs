/*
 * Declares a service contract for map boosts. A dictionary keyed by ulong exposes the current
 * boosts. Methods cover adding boosts, seeded spawn preselection, spawning, distribution, removal,
 * applying a boost to an army, and lookup by position or by region.
 */
using System.Collections.Generic;
using Cyrotor.ComponentModel;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

public interface IMapBoostService : IService
{
    Dictionary<ulong, MapBoost> MapBoosts
    {
        get;
    }

    /// <summary>
    /// Takes GUIDs, definition names and positions as three separate arrays rather than one record
    /// per boost.
    /// </summary>
    void AddMapBoosts(GameEntityGUID[] GUIDs, string[] mapBoostDefinitionNames, WorldPosition[] positions);

    void SpawnMapBoosts();

    void PreselectMapBoostSpawns(int seed);

    void DistributeMapBoosts();

    void ApplyBoostToArmy(Army army, MapBoost boost);

    void CheckArmiesOverMapBoostAfterDistribution();

    void OrderMapBoostRemoval();

    void RemoveMapBoosts();

    MapBoost GetMapBoostAtPosition(WorldPosition position);

    MapBoost[] GetMapBoostsAtRegion(Region region);
}
