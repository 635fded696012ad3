/// <summary>
/// What the AI knows of a unit; a hero's data says how fit it is for each hero assignation type.
/// </summary>
public class AIData_Unit : AIData_GameEntity
{
	public AIData_Unit(Unit unit) : base(unit)
	{
		this.Unit = unit;
	}

	public Unit Unit { get; private set; }

	/// <summary>
	/// Gets the hero's data, or null for a unit that is not a hero.
	/// </summary>
	public AIHeroData HeroData { get; private set; }

	public override void Refresh()
	{
		this.HeroData = this.Unit.IsHero() ? new AIHeroData(this.Unit) : null;
	}

	/// <summary>
	/// A hero's fitness for each hero assignation type: full for the types its design's tags
	/// name, a quarter for the others; its chosen specialty is the first type it is tagged with.
	/// </summary>
	public class AIHeroData
	{
		public AIHeroData(Unit hero)
		{
			string[] typeNames = AILayer_HeroAssignation.HeroAssignationTypeNames;
			this.CurrentSpecialtyFitness = new float[typeNames.Length];
			this.ChosenSpecialty = -1;
			for (int index = 0; index < typeNames.Length; index++)
			{
				bool specialty = hero.UnitDesign.Tags.Contains(typeNames[index]);
				this.CurrentSpecialtyFitness[index] = specialty ? 1f : 0.25f;
				if (specialty && this.ChosenSpecialty < 0)
				{
					this.ChosenSpecialty = index;
				}
			}
			this.WantMySpecialtyScore = (this.ChosenSpecialty < 0) ? 0f : 1f;
		}

		public float[] CurrentSpecialtyFitness { get; private set; }

		public int ChosenSpecialty { get; private set; }

		public float WantMySpecialtyScore { get; private set; }
	}
}
