using System;
using System.Xml.Serialization;

/// <summary>
/// The spy brings its empire an amount of a resource from the city.
/// </summary>
public class InfiltrationAction_TransferResources : InfiltrationAction
{
	[XmlAttribute]
	public string ResourceName { get; set; }

	[XmlAttribute]
	public float Amount { get; set; }

	public override void Execute(PlayerController playerController, City infiltratedCity, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler)
	{
		OrderTransferResourcesByInfiltration order = new OrderTransferResourcesByInfiltration(playerController.Empire.Index, this.ResourceName, this.Amount, infiltratedCity.GUID, this.Name);
		playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
	}
}
