/*
 * Declares the season service contract. It exposes the current, next, predicted and named seasons;
 * exact and estimated start and end turns; season effect candidates and scores; per-empire winter
 * immunity bids; and a prayer orb cost. Forcing methods override the current season or add and
 * remove a named effect, the latter returning a bool.
 */
using System;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface ISeasonService : IService
{
    event EventHandler<SeasonChangeEventArgs> SeasonChange;

    event EventHandler IncomingMadSeason;

    int[] ImmunityBids { get; }

    void ForceCurrentSeason(StaticString seasonType);

    bool ForcePickSeasonEffect(StaticString seasonEffectName);

    bool ForceRemoveSeasonEffect(StaticString seasonEffectName);

    Season GetCurrentSeason();

    /// <summary>
    /// Estimates take an empire and come as a minimum and a maximum turn, while the exact start and
    /// end turns depend on the season alone.
    /// </summary>
    int GetEstimatedSeasonMinimumStartTurn(Season season, Empire empire);

    int GetEstimatedSeasonMaximumStartTurn(Season season, Empire empire);

    int GetExactSeasonEndTurn(Season season);

    int GetExactSeasonStartTurn(Season season);

    int GetExactInitialSummerStartTurn();

    /// <summary>
    /// season defaults to null, whereas GetNextPredictedSeason takes an empire instead.
    /// </summary>
    Season GetNextSeason(Season season = null);

    Season GetNextPredictedSeason(Empire empire);

    Season GetSeasonByName(string seasonName);

    string GetSeasonIntensityName();

    Season GetWinterSeason();
    
    /// <summary>
    /// Displayed scores come here as an array by empire index, and below as single values, current
    /// or last, for a reference empire.
    /// </summary>
    int[] GetSeasonEffectDisplayedScoresByEmpireIndex(SeasonEffect seasonEffect);

    int GetSeasonEffectDisplayedScoreForEmpire(Empire referenceEmpire, SeasonEffect seasonEffect);
    
    int GetLastSeasonEffectDisplayedScoreForEmpire(Empire referenceEmpire, SeasonEffect seasonEffect);

    int GetSeasonEffectScore(SeasonEffect seasonEffect);

    List<SeasonEffect> GetAvailableSeasonEffects();

    List<SeasonEffect> GetCandidateEffectsForSeasonType(string seasonType);

    IEnumerable<SeasonEffect> GetLastEffectCandidates(StaticString seasonType);

    int GetImmunityBid(int empireIndex);

    bool HasBeenInitialized();

    bool IsCurrentSeason(Season season);

    void RefreshDescriptorForImmuneEmpire(Empire empire);
    
    void UpdateWinterImmunityBids(bool startWinter);

    void WinterImmunityBid(int index, int value);

    float ComputePrayerOrbCost(Empire referenceEmpire);
}
