using System.Xml.Serialization;

/// <summary>
/// What a diplomatic term is, read from the database: how it is put to the other empire, and the
/// prerequisites that the providing empire must meet.
/// </summary>
public class DiplomaticTermDefinition : ConstructibleElement
{
	public DiplomaticTermDefinition()
	{
		this.PropositionMethod = DiplomaticTerm.PropositionMethod.Negotiation;
	}

	[XmlAttribute("PropositionMethod")]
	public DiplomaticTerm.PropositionMethod PropositionMethod { get; set; }
}
