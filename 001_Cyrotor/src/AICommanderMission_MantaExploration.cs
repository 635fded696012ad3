/*
 * Runs a manta army's exploration of the zone held by its AICommander_Manta commander, and keeps
 * restarting it while the army exists. Initialize binds the mission to the commander's forced
 * army, and Load copies the commander's zone. TryComputeArmyMissionParameter passes that zone to a
 * "MantaExploration" army mission. The mission finishes only once the army's GUID stops being
 * valid.
 */
using System.Collections.Generic;
using Cyrotor.Xml;

public class AICommanderMission_MantaExploration : AICommanderMission
{
    private MantaZone mantaZone;
    public AICommanderMission_MantaExploration() { }

    public override void Initialize(AICommander commander)
    {
        base.Initialize(commander);
        AIDataArmyGUID = commander.ForceArmyGUID;
        SeasonToSwitchTo = Season.ReadOnlyWinter;
    }

    public override void Load()
    {
        base.Load();
        // The zone is copied once here and later passed as the mission parameter, so Load must run
        // before TryComputeArmyMissionParameter.
        mantaZone = (Commander as AICommander_Manta).MantaZone;
    }

    protected override void Running()
    {
        // A vanished army counts as success, so base Running is never reached for an army that no
        // longer exists.
        if (!this.aiDataRepository.IsGUIDValid(this.AIDataArmyGUID))
        {
            this.Completion = AICommanderMissionCompletion.Success;
            return;
        }
        base.Running();
    }

    protected override void Success()
    {
        base.Success();
        // While the army still exists, completion drops back to Initializing, so a successful
        // exploration starts over instead of ending.
        if (this.aiDataRepository.IsGUIDValid(this.AIDataArmyGUID))
            this.Completion = AICommanderMissionCompletion.Initializing;
    }

    protected override bool TryComputeArmyMissionParameter()
    {
        this.ArmyMissionParameters.Clear();
        if (this.AIDataArmyGUID == GameEntityGUID.Zero)
            return false;
        var aiData_Army = this.aiDataRepository.GetAIData<AIData_Army>(this.AIDataArmyGUID);
        if (aiData_Army == null)
            return false;
        Cyrotor.Diagnostics.Assert(!(aiData_Army == (AIData_Army)null));
        Cyrotor.Diagnostics.Assert(!(aiData_Army.Army == (Army)null));

        var missionParametersAsList = new List<object>();
        // The zone is the only parameter, in first position.
        missionParametersAsList.Add(mantaZone);
        if (this.TryCreateArmyMission("MantaExploration", missionParametersAsList))
            return true;
        return false;
    }
}
