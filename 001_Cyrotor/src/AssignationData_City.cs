/*
 * Sets a city's specialty needs. Slots 0 and 1 split according to its population relative to the
 * empire's most populous city, and the military slots and slot 4 stay 0. An infected city is
 * always invalid.
 */
using Cyrotor;
using Cyrotor.Xml.Serialization;

public class AssignationData_City : AssignationData
{
	public AssignationData_City(City city) : base(city)
	{
		this.city = city;
		this.departmentOfTheInterior = city.Empire.GetAgency<DepartmentOfTheInterior>();
	}

	public override bool CheckValidity(Empire owner)
	{
		// An infected city fails, whoever owns it.
		return (this.city == null || !this.city.IsInfected) && base.CheckValidity(owner);
	}

	public override void ComputeSpecialtyNeed()
	{
		base.ComputeSpecialtyNeed();
		// militaryNeed stays 0, so slots 2 and 3 get 0 and slots 0 and 1 split by relative population.
		float militaryNeed = 0f;
		float populationRatio = 1f;
		// With a single city the ratio stays 1, so all need goes to slot 1. Example: a population
		// of 5 against the largest at 20 gives a ratio of 0.25, so slot 0 gets 0.75 and slot 1
		// gets 0.25.
		if (this.departmentOfTheInterior.Cities.Count > 1)
		{
			float largestPopulation = 0f;
			for (int i = 0; i < this.departmentOfTheInterior.Cities.Count; i++)
			{
				float population = this.departmentOfTheInterior.Cities[i].GetPropertyValue(SimulationProperties.Population);
				if (largestPopulation < population)
				{
					largestPopulation = population;
				}
			}
			populationRatio = this.city.GetPropertyValue(SimulationProperties.Population) / largestPopulation;
		}
		base.GarrisonSpecialtyNeed[0] = (1f - populationRatio) * (1f - militaryNeed);
		base.GarrisonSpecialtyNeed[1] = populationRatio * (1f - militaryNeed);
		base.GarrisonSpecialtyNeed[3] = militaryNeed;
		base.GarrisonSpecialtyNeed[2] = militaryNeed;
		base.GarrisonSpecialtyNeed[4] = 0f;
	}

	private City city;

	private DepartmentOfTheInterior departmentOfTheInterior;
}
