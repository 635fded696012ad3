using System;
using System.Xml.Serialization;
using Cyrotor;

/// <summary>
/// An action that a spy runs in the city it infiltrates, through its order. The levels of an
/// action share its first name; a spy runs a level once its own level in the city is as high.
/// </summary>
public abstract class InfiltrationAction : ConstructibleElement
{
	[XmlAttribute]
	public int Level { get; set; }

	[XmlAttribute]
	public string FirstName { get; set; }

	public bool CanExecute(Empire empire, City infiltratedCity)
	{
		Unit spy;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		DepartmentOfIntelligence departmentOfIntelligence = empire.GetAgency<DepartmentOfIntelligence>();
		return departmentOfIntelligence.TryGetSpyOnGarrison(infiltratedCity, out spy, out infiltrationState) && departmentOfIntelligence.GetInfiltrationProcessus(spy.GUID).Level >= this.Level;
	}

	/// <summary>
	/// Posts the action's order for the city.
	/// </summary>
	public abstract void Execute(PlayerController playerController, City infiltratedCity, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler);
}
