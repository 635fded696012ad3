using System;
using System.Collections.Generic;
using Cyrotor.Unity.Simulation;

/// <summary>
/// Interface to implement to support Regional Effects.
/// </summary>
public interface IRegionalEffectsConcerned<T>
{
    /// <summary>
    /// T is the type passed to listeners when the applied effects must be refreshed.
    /// </summary>
    event Action<T> RefreshAppliedRegionEffects;

    void AddRegionalEffect(RegionalEffect effect);

    void ClearRegionalEffects();

    IEnumerable<RegionalEffect> GetRegionalEffects();

    /// <summary>
    /// Simulation context that regional effects act upon.
    /// </summary>
    SimulationObjectWrapper GetRegionAffectableContext();
}
