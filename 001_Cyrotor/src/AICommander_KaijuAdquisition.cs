using Cyrotor;

/// <summary>
/// Commands the acquisition of a kaiju, in its region: a mission to attack and tame it.
/// </summary>
public class AICommander_KaijuAdquisition : AICommander
{
	public AICommander_KaijuAdquisition(Kaiju kaiju) : base(AICommanderMissionDefinition.AICommanderCategory.KaijuAdquisition)
	{
		this.Kaiju = kaiju;
		this.RegionIndex = kaiju.Region.Index;
	}

	/// <summary>
	/// Gets or sets whether the commander goes after the kaiju even once another empire tamed it.
	/// </summary>
	public bool HuntTamedKaijus { get; set; }

	public Kaiju Kaiju { get; private set; }

	public int RegionIndex { get; private set; }

	public override void PopulateMission()
	{
		if (this.Missions.Count == 0)
		{
			Tags tags = new Tags();
			tags.AddTag(this.Category.ToString());
			this.PopulationFirstMissionFromCategory(tags, new object[] { this.Kaiju });
		}
	}
}
