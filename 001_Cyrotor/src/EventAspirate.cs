/*
 * Game event recording that an empire drew an amount of a named resource at a point of interest.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventAspirate : GameEvent
{
    public EventAspirate(Cyrotor.Unity.Game.Empire empire, string resourceName, float amountAspirated, PointOfInterest poi, bool silent) : base(empire, EventAspirate.Name, new object[0])
    {
        this.ResourceName = resourceName;
        this.AmountAspirated = amountAspirated;
        this.PointOfInterest = poi;
        this.Silent = silent;
    }

    public static StaticString Name = "EventAspirate";

    public string ResourceName { get; set; }

    public float AmountAspirated { get; set; }

    public PointOfInterest PointOfInterest { get; set; }

    /// <summary>
    /// Silent has a private setter, unlike the other three properties, which stay writable after
    /// construction.
    /// </summary>
    public bool Silent { get; private set; }
}
