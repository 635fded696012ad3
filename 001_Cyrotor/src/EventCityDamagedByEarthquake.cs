/*
 * Game event for an empire recording an earthquake's effect on a city: the army involved and
 * separate damage amounts for city points and garrison.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityDamagedByEarthquake : GameEvent
{
    /// <summary>
    /// Argument order is army before city, and city point damage before garrison damage.
    /// </summary>
    public EventCityDamagedByEarthquake(Cyrotor.Unity.Game.Empire empire, Army army, City city, float earthquakeCityPointDamage, float earthquakeGarrisonDamage) : base(empire, EventCityDamagedByEarthquake.Name, new object[0])
    {
        this.City = city;
        this.Army = army;
        this.EarthquakeCityPointDamage = earthquakeCityPointDamage;
        this.EarthquakeGarrisonDamage = earthquakeGarrisonDamage;
    }

    public static StaticString Name = "EventCityDamagedByEarthquake";

    public City City { get; private set; }

    public Army Army { get; private set; }

    public float EarthquakeCityPointDamage { get; private set; }

    public float EarthquakeGarrisonDamage { get; private set; }
}
