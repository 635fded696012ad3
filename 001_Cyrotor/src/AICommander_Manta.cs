/*
 * Commands a single manta army and keeps one mission for it, chosen by the current behavior.
 * Missions are looked up by tags built from the commander's category and the behavior name.
 * ChangeMantaMission swaps behavior and zone by cancelling every mission and repopulating.
 * RefreshMission refills an empty mission list. The commander is finished once its forced army's
 * GUID is no longer valid.
 */
using Cyrotor;

public class AICommander_Manta : AICommander
{
    private IAIDataRepositoryAIHelper aiDataRepository;
    public AICommander_Manta() : base(AICommanderMissionDefinition.AICommanderCategory.Solitary) { }

    public AILayer_Manta.MantaMission MantaBehavior { get; set; }
    public MantaZone MantaZone { get; set; }

    public void ChangeMantaMission(AILayer_Manta.MantaMission mantaBehavior, MantaZone mantaZone)
    {
        // The zone is compared by reference, so an equal but distinct zone object still triggers a
        // switch.
        if (this.MantaBehavior == mantaBehavior && (object)this.MantaZone == (object)mantaZone)
            return;

        // Walks backwards by index, which stays correct if cancelling removes entries from
        // Missions.
        for (int i = this.Missions.Count - 1; i >= 0; --i)
            this.CancelMission(this.Missions[i]);
        this.MantaBehavior = mantaBehavior;
        this.MantaZone = mantaZone;
        this.PopulateMission();
        this.PromoteMission();
    }

    public override float GetPriority(AICommanderMission mission)
    {
        // Every mission gets the same fixed priority.
        return 2.0f;
    }

    public override void Initialize()
    {
        base.Initialize();
        this.aiDataRepository = AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>();
    }

    public override bool IsMissionFinished(bool forceStop)
    {
        // Finishing depends only on the army existing; forceStop is ignored.
        if (!this.aiDataRepository.IsGUIDValid(this.ForceArmyGUID))
            return true;
        return false;
    }

    public override void RefreshMission()
    {
        base.RefreshMission();
        if (this.Missions.Count == 0)
        {
            this.PopulateMission();
            this.EvaluateMission();
            this.PromoteMission();
        }
    }

    public override void PopulateMission()
    {
        // Populates only when empty, so repeated calls never stack missions.
        if (this.Missions.Count == 0)
        {
            Cyrotor.Tags tags = new Cyrotor.Tags();
            tags.AddTag(this.Category.ToString());
            tags.AddTag(this.MantaBehavior.ToString());
            this.PopulationFirstMissionFromCategory(tags, new object[0]);
        }
    }
}
