/// <summary>
/// What the AI knows of a city.
/// </summary>
public class AIData_City : AIData_GameEntity
{
	public AIData_City(City city) : base(city)
	{
		this.City = city;
	}

	public City City { get; private set; }
}
