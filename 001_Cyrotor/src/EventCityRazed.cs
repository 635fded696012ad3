/*
 * Game event for an empire recording the region of a razed city and the destroying empire.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventCityRazed : GameEvent
{
    /// <summary>
    /// The privateers flag defaults to false, so callers that omit it report an ordinary destroying
    /// army.
    /// </summary>
    public EventCityRazed(Cyrotor.Unity.Game.Empire empire, Region region, Empire destroyer, bool destroyingArmyIsPrivateers = false) : base(empire, EventCityRazed.Name, new object[0])
    {
        this.Region = region;
        this.Destroyer = destroyer;
        this.DestroyingArmyIsPrivateers = destroyingArmyIsPrivateers;
    }

    public static StaticString Name = "EventCityRazed";

    public Region Region { get; private set; }

    public Empire Destroyer { get; private set; }

    public bool DestroyingArmyIsPrivateers { get; private set; }
}
