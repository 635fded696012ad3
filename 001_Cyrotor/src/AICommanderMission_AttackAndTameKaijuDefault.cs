/*
 * Runs an AI mission that requests an army to attack and tame one kaiju. The target comes from the
 * first parameter passed to SetParameters, or from a GUID saved by WriteXml and resolved in
 * ReadXml; Load fails the mission if no kaiju resolved. TryComputeArmyMissionParameter hands the
 * kaiju to an army mission named "AttackAndTameKaijuDefault" once an army is assigned. Running and
 * GetCompletionWhenSuccess both rely on IsMissionCompleted, which also marks the matching
 * blackboard request obtained.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;

public class AICommanderMission_AttackAndTameKaijuDefault : AICommanderMissionWithRequestArmy, IXmlSerializable
{
	public AICommanderMission_AttackAndTameKaijuDefault()
	{
		this.kaiju = null;
	}

	public Kaiju Kaiju
	{
		get
		{
			return this.kaiju;
		}
	}

	public override void ReadXml(XmlReader reader)
	{
		// An invalid GUID leaves kaiju null, and Load then turns the mission into a Fail.
		GameEntityGUID targetGUID = (GameEntityGUID)reader.GetAttribute<ulong>("TargetGUID");
		if (targetGUID.IsValid)
		{
			IGameService gameService = Services.GetService<IGameService>();
			Diagnostics.Assert(gameService != null);
			IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
			Diagnostics.Assert(gameEntityRepositoryService != null);
			IGameEntity gameEntity;
			// The result of TryGetValue is not checked, and an entity that is not a Kaiju becomes
			// null through the as cast.
			gameEntityRepositoryService.TryGetValue(targetGUID, out gameEntity);
			this.kaiju = (gameEntity as Kaiju);
			Diagnostics.Assert(this.Kaiju != null);
		}
		base.ReadXml(reader);
	}

	public override void WriteXml(XmlWriter writer)
	{
		// When there is no kaiju, GameEntityGUID.Zero is written, and ReadXml's IsValid check
		// decides whether anything is looked up on reload.
		writer.WriteAttributeString<ulong>("TargetGUID", (ulong)((this.Kaiju == null) ? GameEntityGUID.Zero : this.Kaiju.GUID));
		base.WriteXml(writer);
	}

	public override void Initialize(AICommander commander)
	{
		base.Initialize(commander);
	}

	public override void Load()
	{
		base.Load();
		if (this.kaiju == null)
		{
			// A mission restored without a target ends as Fail instead of running.
			this.Completion = AICommanderMission.AICommanderMissionCompletion.Fail;
			return;
		}
	}

	protected override void Running()
	{
		// This is checked before base.Running, so a goal already reached ends the mission without
		// further army work.
		if (this.IsMissionCompleted())
		{
			this.Completion = AICommanderMission.AICommanderMissionCompletion.Success;
			return;
		}
		base.Running();
	}

	public override void Release()
	{
		base.Release();
		this.kaiju = null;
	}

	public override void SetParameters(AICommanderMissionDefinition missionDefinition, params object[] parameters)
	{
		base.SetParameters(missionDefinition, parameters);
		// The target Kaiju is expected first among the parameters. Any other type leaves kaiju
		// null, and TryComputeArmyMissionParameter then fails the mission.
		this.kaiju = (parameters[0] as Kaiju);
	}

	public override WorldPosition GetTargetPositionForTheArmy()
	{
		return this.Kaiju.WorldPosition;
	}

	protected override void GetNeededArmyPower(out float minMilitaryPower, out bool isMaxPower, out bool perUnitTest)
	{
		isMaxPower = true;
		perUnitTest = false;
		minMilitaryPower = float.MaxValue;
	}

	protected override int GetNeededAvailabilityTime()
	{
		return 5;
	}

	protected override bool TryComputeArmyMissionParameter()
	{
		if (this.Kaiju == null)
		{
			this.Completion = AICommanderMission.AICommanderMissionCompletion.Fail;
			return false;
		}
		// The parameters are cleared first so that values from an earlier call don't carry over.
		base.ArmyMissionParameters.Clear();
		// While no army is assigned (AIDataArmyGUID is Zero), this returns false before any army
		// mission is created.
		return !(base.AIDataArmyGUID == GameEntityGUID.Zero) && base.TryCreateArmyMission("AttackAndTameKaijuDefault", new List<object>
		{
			this.Kaiju
		});
	}

	protected override AICommanderMission.AICommanderMissionCompletion GetCompletionWhenSuccess(AIData_Army armyData, out TickableState tickableState)
	{
		// The result is Success only when IsMissionCompleted holds. Otherwise it is Initializing.
		tickableState = TickableState.Optional;
		if (this.IsMissionCompleted())
		{
			return AICommanderMission.AICommanderMissionCompletion.Success;
		}
		return AICommanderMission.AICommanderMissionCompletion.Initializing;
	}

	protected override bool IsMissionCompleted()
	{
		// For any commander that is not an AICommander_KaijuAdquisition, this stays false.
		bool huntTamedKaijus = false;
		AICommander_KaijuAdquisition aicommander_KaijuAdquisition = this.Commander as AICommander_KaijuAdquisition;
		if (aicommander_KaijuAdquisition != null)
		{
			huntTamedKaijus = aicommander_KaijuAdquisition.HuntTamedKaijus;
		}
		// A null kaiju counts as done. If huntTamedKaijus is false, a kaiju tamed by any empire
		// ends the mission. If it is true, only a kaiju owned by the commander's empire does,
		// which is the second clause.
		if (this.Kaiju == null || this.Kaiju.Empire.Index == this.Commander.Empire.Index || (!huntTamedKaijus && this.kaiju.IsTamed()) || (huntTamedKaijus && this.kaiju.IsTamed() && this.Kaiju.Empire.Index == this.Commander.Empire.Index))
		{
			AICommander_KaijuAdquisition commanderObjective = this.Commander as AICommander_KaijuAdquisition;
			// Marks the matching blackboard request obtained, matched on region and kaiju GUID; only a
			// kaiju acquisition commander has such a request.
			EvaluableMessage_AttackAndTameKaiju evaluableMessage_AttackAndTameKaiju = (commanderObjective == null) ? null : commanderObjective.AIPlayer.Blackboard.FindFirst<EvaluableMessage_AttackAndTameKaiju>(BlackboardLayerID.Empire, (EvaluableMessage_AttackAndTameKaiju match) => match.RegionIndex == commanderObjective.RegionIndex && match.KaijuGUID == this.Kaiju.GUID);
			if (evaluableMessage_AttackAndTameKaiju != null)
			{
				evaluableMessage_AttackAndTameKaiju.SetObtained();
			}
			return true;
		}
		return false;
	}

	private Kaiju kaiju;
}
