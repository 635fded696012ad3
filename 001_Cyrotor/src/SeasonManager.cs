/*
 * Runs a fixed calendar of seasons. SeasonAt derives a season from a turn within a 12-turn cycle,
 * and OnWorldLoaded sets the season of turn 0 and listens for begin-turn events.
 * EventService_EventRaise and ForceCurrentSeason both hand a new season to ChangeSeason, which
 * swaps the global simulation tag, zeroes immunity bids when a winter starts and notifies
 * listeners. Season effects, scores and costs answer empty or zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The seasons service: summers and winters follow one another, a fixed number of turns each.
/// When a turn begins in a new season, the season's tag holds for the whole simulation and the
/// change goes out. No season effect is drawn, so no empire bids for immunity.
/// </summary>
public class SeasonManager : GameAncillary, IService, ISeasonService
{
	public const int SummerDuration = 8;

	public const int WinterDuration = 4;

	private Season currentSeason;

	/// <summary>
	/// Indexed by empire index. It starts empty and only WinterImmunityBid grows it, so its length
	/// is one past the highest index bid.
	/// </summary>
	private int[] immunityBids = new int[0];

	private IEventService eventService;

	public event EventHandler<SeasonChangeEventArgs> SeasonChange;

	public event EventHandler IncomingMadSeason;

	public int[] ImmunityBids
	{
		get
		{
			return this.immunityBids;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<ISeasonService>(this);
	}

	public override IEnumerator OnWorldLoaded(World world)
	{
		yield return base.OnWorldLoaded(world);
		// Turn 0 gives summer 0..7. ChangeSeason and Releasing remove the tag added here.
		this.currentSeason = SeasonManager.SeasonAt(0);
		SimulationGlobal.AddGlobalTag(this.currentSeason.SeasonDefinition.SeasonType);
		this.eventService = Services.GetService<IEventService>();
		// Without an event service, no begin-turn event arrives and the season changes only when
		// forced.
		if (this.eventService != null)
		{
			this.eventService.EventRaise += this.EventService_EventRaise;
		}
	}

	public void ForceCurrentSeason(StaticString seasonType)
	{
		// Must follow OnWorldLoaded, as it reads the current season. The forced season keeps the
		// current start turn: forcing winter on summer 12..19 gives winter 12..15, and the first
		// begin-turn past 15 returns to the calendar with SeasonAt(16), summer 12..19.
		int turn = this.currentSeason.StartTurn;
		Season season = new Season(seasonType, turn, turn + ((seasonType == Season.ReadOnlyWinter) ? SeasonManager.WinterDuration : SeasonManager.SummerDuration) - 1);
		this.ChangeSeason(season);
	}

	public bool ForcePickSeasonEffect(StaticString seasonEffectName)
	{
		return false;
	}

	public bool ForceRemoveSeasonEffect(StaticString seasonEffectName)
	{
		return false;
	}

	public Season GetCurrentSeason()
	{
		return this.currentSeason;
	}

	public int GetEstimatedSeasonMinimumStartTurn(Season season, Empire empire)
	{
		return season.StartTurn;
	}

	public int GetEstimatedSeasonMaximumStartTurn(Season season, Empire empire)
	{
		return season.StartTurn;
	}

	public int GetExactSeasonEndTurn(Season season)
	{
		return season.EndTurn;
	}

	public int GetExactSeasonStartTurn(Season season)
	{
		return season.StartTurn;
	}

	public int GetExactInitialSummerStartTurn()
	{
		return 0;
	}

	public Season GetNextSeason(Season season = null)
	{
		// The season holding the turn after this one ends: summer 0..7 gives SeasonAt(8), winter
		// 8..11.
		return SeasonManager.SeasonAt((season ?? this.currentSeason).EndTurn + 1);
	}

	public Season GetNextPredictedSeason(Empire empire)
	{
		return this.GetNextSeason(null);
	}

	public Season GetSeasonByName(string seasonName)
	{
		// Only the current season's type is checked; any other name gets the next season, whatever
		// its type.
		return (this.currentSeason.SeasonDefinition.SeasonType == seasonName) ? this.currentSeason : this.GetNextSeason(null);
	}

	public string GetSeasonIntensityName()
	{
		return "Normal";
	}

	public Season GetWinterSeason()
	{
		return (this.currentSeason.SeasonDefinition.SeasonType == Season.ReadOnlyWinter) ? this.currentSeason : this.GetNextSeason(null);
	}

	public int[] GetSeasonEffectDisplayedScoresByEmpireIndex(SeasonEffect seasonEffect)
	{
		return new int[this.immunityBids.Length];
	}

	public int GetSeasonEffectDisplayedScoreForEmpire(Empire referenceEmpire, SeasonEffect seasonEffect)
	{
		return 0;
	}

	public int GetLastSeasonEffectDisplayedScoreForEmpire(Empire referenceEmpire, SeasonEffect seasonEffect)
	{
		return 0;
	}

	public int GetSeasonEffectScore(SeasonEffect seasonEffect)
	{
		return 0;
	}

	public List<SeasonEffect> GetAvailableSeasonEffects()
	{
		return new List<SeasonEffect>();
	}

	public List<SeasonEffect> GetCandidateEffectsForSeasonType(string seasonType)
	{
		return new List<SeasonEffect>();
	}

	public IEnumerable<SeasonEffect> GetLastEffectCandidates(StaticString seasonType)
	{
		return Enumerable.Empty<SeasonEffect>();
	}

	public int GetImmunityBid(int empireIndex)
	{
		// An empire that never bid, or an index out of range, reads 0.
		return (empireIndex >= 0 && empireIndex < this.immunityBids.Length) ? this.immunityBids[empireIndex] : 0;
	}

	public bool HasBeenInitialized()
	{
		return this.currentSeason != null;
	}

	public bool IsCurrentSeason(Season season)
	{
		// Compares type and start turn rather than references, so a Season rebuilt by SeasonAt for
		// the same turns counts as current.
		return season != null && this.currentSeason != null && season.SeasonDefinition.SeasonType == this.currentSeason.SeasonDefinition.SeasonType && season.StartTurn == this.currentSeason.StartTurn;
	}

	public void RefreshDescriptorForImmuneEmpire(Empire empire)
	{
	}

	/// <summary>
	/// Clears the bids when a winter starts.
	/// </summary>
	public void UpdateWinterImmunityBids(bool startWinter)
	{
		if (startWinter)
		{
			// A new array of the same length, all zeros; ChangeSeason passes true when the new
			// season is winter.
			this.immunityBids = new int[this.immunityBids.Length];
		}
	}

	public void WinterImmunityBid(int index, int value)
	{
		// Grows the array to fit the index, with new slots at 0, then adds to any earlier bid: on
		// an empty array, bids (2, 5) and (2, 3) leave [0, 0, 8].
		if (index >= this.immunityBids.Length)
		{
			Array.Resize(ref this.immunityBids, index + 1);
		}
		this.immunityBids[index] += value;
	}

	public float ComputePrayerOrbCost(Empire referenceEmpire)
	{
		return 0f;
	}

	protected override void Releasing()
	{
		base.Releasing();
		if (this.eventService != null)
		{
			this.eventService.EventRaise -= this.EventService_EventRaise;
		}
		if (this.currentSeason != null)
		{
			SimulationGlobal.RemoveGlobalTag(this.currentSeason.SeasonDefinition.SeasonType);
		}
	}

	/// <summary>
	/// The season of a turn: each cycle is a summer, then a winter.
	/// </summary>
	private static Season SeasonAt(int turn)
	{
		// With a 12-turn cycle, turn 10 has start 0 and remainder 10, past the 8 summer turns, so
		// it is winter 8..11; turn 13 has start 12 and remainder 1, so it is summer 12..19.
		int cycle = SeasonManager.SummerDuration + SeasonManager.WinterDuration;
		int start = turn - (turn % cycle);
		return (turn % cycle < SeasonManager.SummerDuration) ? new Season(Season.ReadOnlySummer, start, start + SeasonManager.SummerDuration - 1) : new Season(Season.ReadOnlyWinter, start + SeasonManager.SummerDuration, start + cycle - 1);
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		EventBeginTurn eventBeginTurn = e.RaisedEvent as EventBeginTurn;
		// The season changes only once a turn passes its end; a jump across several seasons lands
		// straight on the turn's own season.
		if (eventBeginTurn != null && eventBeginTurn.Turn > this.currentSeason.EndTurn)
		{
			this.ChangeSeason(SeasonManager.SeasonAt(eventBeginTurn.Turn));
		}
	}

	private void ChangeSeason(Season season)
	{
		Season oldSeason = this.currentSeason;
		// Set before the tags and events, so listeners read the new season from GetCurrentSeason.
		// Removing before adding keeps the tag when the type is unchanged.
		this.currentSeason = season;
		SimulationGlobal.RemoveGlobalTag(oldSeason.SeasonDefinition.SeasonType);
		SimulationGlobal.AddGlobalTag(season.SeasonDefinition.SeasonType);
		this.UpdateWinterImmunityBids(season.SeasonDefinition.SeasonType == Season.ReadOnlyWinter);
		Diagnostics.Log("[Seasons] {0} begins.", season);
		if (this.SeasonChange != null)
		{
			this.SeasonChange(this, new SeasonChangeEventArgs(oldSeason, season));
		}
		if (this.eventService != null)
		{
			this.eventService.Notify(new EventSeasonChange(season));
		}
	}

	/// <summary>
	/// The registry's settings of the seasons.
	/// </summary>
	public static class Registers
	{
		public static readonly StaticString AdvancedSeasons = new StaticString("Gameplay/Seasons/AdvancedSeasons");

		public static readonly StaticString SeasonDifficulty = new StaticString("Gameplay/Seasons/SeasonDifficulty");
	}
}
