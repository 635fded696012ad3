/*
 * Sends the commander's forced army on a "MantaResource" army mission with no extra parameters.
 * Success releases the army. A mission whose army GUID is no longer valid is marked successful,
 * without running the base mission logic.
 */
using System.Collections.Generic;
using Cyrotor.Xml;

public class AICommanderMission_MantaResource : AICommanderMission
{
    public AICommanderMission_MantaResource() { }

    public override void Initialize(AICommander commander)
    {
        base.Initialize(commander);
        AIDataArmyGUID = commander.ForceArmyGUID;
    }

    protected override void Running()
    {
        // A missing army ends the mission as success; base Running is skipped.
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
        // Unlike the exploration mission, which restarts, a finished resource run frees the army
        // for other use.
        this.SetArmyFree();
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

        // An empty list, so the army mission gets no extra parameters.
        var missionParametersAsList = new List<object>();
        if (this.TryCreateArmyMission("MantaResource", missionParametersAsList))
            return true;
        return false;
    }
}
