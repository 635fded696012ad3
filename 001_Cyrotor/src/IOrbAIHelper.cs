/*
 * Declares an AI helper over orb spawns: a list of OrbSpawnInfo with a try-get lookup by position,
 * a float array of need thresholds, a switch check by empire index and a distance exponent per
 * empire.
 */
using Cyrotor.ComponentModel;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation.AI;
using System.Collections.Generic;

public interface IOrbAIHelper : IService
{
    List<OrbSpawnInfo> OrbSpawns { get; }

    float[] EmpireOrbNeedThreshold { get; }

    bool TryGetOrbSpawnInfoAt(WorldPosition position, out OrbSpawnInfo orbSpawnInfo);
    
    bool MaySwitchUnit(int empireIndex);

    float GetOrbDistanceExponent(Empire empire);
}
