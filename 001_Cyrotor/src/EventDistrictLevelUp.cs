/*
 * Reports a district level change within a city. The owning empire is read from the district
 * itself, so a null district fails in the base call. The old level comes before the new one in the
 * constructor, and both are kept.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDistrictLevelUp : GameEvent
{
	public static Cyrotor.StaticString Name = "EventDistrictLevelUp";

	public EventDistrictLevelUp(District district, int oldLevel, int newLevel, City city) : base(district.Empire, Name)
	{
		District = district;
		NewLevel = newLevel;
		OldLevel = oldLevel;
		City = city;
	}

	public District District { get; private set; }

	public int NewLevel { get; private set; }

	public int OldLevel { get; private set; }

	public City City { get; private set; }
}
