/*
 * Marks technology-exchange term definitions and adds no members to DiplomaticTermDefinition.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Xml.Serialization;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

public class DiplomaticTermTechnologyExchangeDefinition : DiplomaticTermDefinition
{
	public DiplomaticTermTechnologyExchangeDefinition()
	{
	}
}
