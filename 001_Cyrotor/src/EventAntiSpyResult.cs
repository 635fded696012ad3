/*
 * Game event for an empire reporting an anti-spy outcome: the city, the result value and the
 * spying empire.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAntiSpyResult : GameEvent
{
    public EventAntiSpyResult(Empire empire, City city, DepartmentOfIntelligence.AntiSpyResult antiSpyResult, Empire empireWhoSpy) : base(empire, EventAntiSpyResult.Name, new object[0])
	{
		this.City = city;
		this.AntiSpyResult = antiSpyResult;
		this.EmpireWhoSpy = empireWhoSpy;
    }

    public static StaticString Name = "EventAntiSpyResult";

    /// <summary>
    /// Unlike most events here, these properties keep public setters, so handlers can change them
    /// after construction.
    /// </summary>
    public City City { get; set; }

    public DepartmentOfIntelligence.AntiSpyResult AntiSpyResult { get; set; }

    public Empire EmpireWhoSpy { get; set; }
}
