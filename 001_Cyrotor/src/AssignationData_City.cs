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
		// Infected cities are never valid; a null city falls through to the base check.
		return (this.city == null || !this.city.IsInfected) && base.CheckValidity(owner);
	}

	public override void ComputeSpecialtyNeed()
	{
		base.ComputeSpecialtyNeed();
		// num stays 0, so slots 2 and 3 get 0 and slots 0 and 1 split by relative population.
		float num = 0f;
		float num2 = 1f;
		if (this.departmentOfTheInterior.Cities.Count > 1)
		{
			float num3 = 0f;
			for (int i = 0; i < this.departmentOfTheInterior.Cities.Count; i++)
			{
				float propertyValue = this.departmentOfTheInterior.Cities[i].GetPropertyValue(SimulationProperties.Population);
				if (num3 < propertyValue)
				{
					num3 = propertyValue;
				}
			}
			// Example: population 6 against a largest of 12 gives 0.5 for both slots 0 and 1; the
			// largest city gets 1 in slot 1 and 0 in slot 0.
			num2 = this.city.GetPropertyValue(SimulationProperties.Population) / num3;
		}
		base.GarrisonSpecialtyNeed[0] = (1f - num2) * (1f - num);
		base.GarrisonSpecialtyNeed[1] = num2 * (1f - num);
		base.GarrisonSpecialtyNeed[3] = num;
		base.GarrisonSpecialtyNeed[2] = num;
		base.GarrisonSpecialtyNeed[4] = 0f;
	}

	private City city;

	private DepartmentOfTheInterior departmentOfTheInterior;
}
