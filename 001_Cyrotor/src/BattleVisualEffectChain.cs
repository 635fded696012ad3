/*
 * Plays one visual effect hop by hop along a chain of battle units. The constructor finds the
 * units on which the source unit has an active battle effect of the given name and orders their
 * positions into a chain. Update then plays the effect at one position per delay interval. The
 * chain is built greedily from the source's own position: each step takes the first remaining
 * target within the propagation distance of the last position added. The positions list is the
 * shared state: the constructor fills it, Update removes its head each time it fires, and
 * IsFinished reports true once it is empty, including right away when no target was found.
 */
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using System.Collections.Generic;
using System.Linq;

public class BattleVisualEffectChain
{
    #region Protected members
    /// <summary>
    /// Positions still to play, headed by the source unit's own position; Update consumes them from
    /// the front.
    /// </summary>
    protected List<WorldPosition> positions;
    protected float propagationDelay;
    protected float lastFxPlayedTime;
    protected string visualFxName;
    protected WorldBattleUnit worldBattleUnit;
	protected IGlobalPositionningService positionService;
	#endregion

    #region Public constructor
    public BattleVisualEffectChain(string visualFxName, string effectNameString, int propagationDistance, 
                                float propagationDelay, WorldBattleUnit worldBattleUnit, WorldParameters worldParameters, IGlobalPositionningService positionService)
    {
        StaticString effectName = new StaticString(effectNameString);

        this.propagationDelay = propagationDelay;
        this.worldBattleUnit = worldBattleUnit;
        this.visualFxName = visualFxName;
		this.positionService = positionService;
        this.positions = new List<WorldPosition>();

        // first find targets 
        List<EncounterUnit> targets = new List<EncounterUnit>();
        EncounterUnit sourceEncounterUnit = null;
		
        int contenderCount;

		// Scans contenders in order and stops at the first unit whose GUID matches the source
		// unit's, because the loop condition fails once sourceEncounterUnit is set.
		for (contenderCount = 0; contenderCount < worldBattleUnit.WorldEncounter.Encounter.Contenders.Count && sourceEncounterUnit == null; contenderCount++)
        {
			sourceEncounterUnit = worldBattleUnit.WorldEncounter.Encounter.Contenders[contenderCount].EncounterUnits.FirstOrDefault(encounterUnit => encounterUnit.Unit.GUID == this.worldBattleUnit.Unit.GUID);
        }

        // A target hit by two such effects appears twice in this list, but the FindAll below tests
        // membership, so each unit is still added only once per contender.
        List<GameEntityGUID> targetsGUID = sourceEncounterUnit.ActiveBattleEffects.ToList().FindAll(battleEffect => battleEffect.BattleEffectName == effectName).Select(battleEffect => battleEffect.TargetGUID).ToList();
        int digThrough;

        for (digThrough = 0; digThrough < worldBattleUnit.WorldEncounter.Encounter.Contenders.Count; digThrough++)
        {
            targets.AddRange(worldBattleUnit.WorldEncounter.Encounter.Contenders[digThrough].EncounterUnits.FindAll(encounterUnit => targetsGUID.Contains(encounterUnit.Unit.GUID)));
        }

        // With no target, positions stays empty, so IsFinished is true and Update returns at once;
        // lastFxPlayedTime is never set in this case.
        if (targets.Count == 0)
        {
            return;
        }

        // from positions create chain
        WorldPosition currentPosition = this.worldBattleUnit.WorldPosition;
        List<WorldPosition> targetsPositions = new List<WorldPosition>();
        // The source sits at distance zero from itself, so whenever propagationDistance is not
        // negative it is taken in the first pass and becomes the head of the chain.
        targetsPositions.Add(currentPosition);
		targetsPositions.AddRange(targets.Select(targetEncounterUnit => targetEncounterUnit.WorldPosition));

        bool continueLoop = true;

        // Each pass takes the first position in list order that is within reach of
        // currentPosition, not the nearest, then restarts; the loop ends when nothing remaining is
        // in reach, so out-of-reach targets are dropped. With a distance of 2, a source A, a
        // target B one tile from A and a target C three tiles from A but two from B give the chain
        // A, B, C, while a target four tiles from all of them is never played.
        while(continueLoop==true)
        {
            continueLoop=false;
            for (int idx=0;idx<targetsPositions.Count;idx++)
            {
                WorldPosition nextPosition=targetsPositions[idx];
                if (WorldPosition.GetDistance(currentPosition, nextPosition, worldParameters.IsCyclicWorld, worldParameters.Columns)<=propagationDistance)
                {
                    this.positions.Add(nextPosition);
                    targetsPositions.RemoveAt(idx);
                    currentPosition=nextPosition;
                    continueLoop=true;
                    break;
                }
             }
        }

       

        this.lastFxPlayedTime = Time.time;
		this.lastPosition = WorldPosition.Invalid;
    }
    #endregion

    public bool IsFinished
    {
        get
        {
            return this.positions == null || this.positions.Count == 0;
        }
    }

	/// <summary>
	/// The last position removed by Update; it is WorldPosition.Invalid until the first removal.
	/// </summary>
	protected WorldPosition lastPosition;
    public void Update()
    {
        // nothing left in list early out
        if(this.positions.Count == 0)
        {
            return;
        }

        // At most one position is consumed per call, so a chain of n positions takes about n delay
        // intervals to finish however long a frame lasts.
        if((Time.time - this.lastFxPlayedTime) > this.propagationDelay)
        {
            // direction
            Vector3 direction = Vector3.up;// undefined shoot at nearest target in case of 1 target
            WorldPosition nextPosition = this.positions[0];
			bool skipFx = false;
            // When another position follows, the effect points toward it; a single remaining
            // position keeps Vector3.up.
            if (this.positions.Count > 1)
            {
                direction = positionService.Get3DPosition(this.positions[1]) -
					positionService.Get3DPosition(nextPosition);
            }
			else
			{
				// The final entry gets an effect only if it is also the first consumed, that is,
				// in a one-position chain; otherwise it is removed silently after the previous
				// effect was aimed at it.
				if(lastPosition != WorldPosition.Invalid)
				{
					skipFx = true;
				}
			}

			if(skipFx == false)
			{
				direction.Normalize();
				
				this.worldBattleUnit.AlterationController.NotifyEvent(Alteration.Events.AlterationDefaultFx, 
				                                          this.visualFxName, 
				                                          nextPosition,
				                                          direction);
			}

            // remove top entry from list
            this.positions.RemoveAt(0);

			this.lastPosition = nextPosition;
            
            // update last position time
            this.lastFxPlayedTime = Time.time;
        }
    }
}
