/*
 * Empire-layer blackboard message asking for a creeping node to be built on a point of interest
 * from a given city. The constructor copies the point's GUID, world position and type so the
 * message holds only plain values. WriteXml and ReadXml round-trip those values as attributes
 * before handing off to the base message. The position is split into row and column shorts, and
 * the type is written as its string form. The parameterless constructor leaves every property at
 * its default until ReadXml runs.
 */
using Cyrotor;

public class CreepingNodeConstructionMessage : BlackboardMessage
{
	public CreepingNodeConstructionMessage():
		base(BlackboardLayerID.Empire)
	{
	}

	public CreepingNodeConstructionMessage(int empireIndex, GameEntityGUID cityGUID, PointOfInterest pointOfInterest, string definitionName):
		base(BlackboardLayerID.Empire)
	{
		this.EmpireIndex = empireIndex;
		this.CityGUID = cityGUID;
		// The GUID, position and type are copied here, so later changes to the point of interest
		// do not reach the message.
		this.PointOfInterestGUID = pointOfInterest.GUID;
		this.PointOfInterestPosition = pointOfInterest.WorldPosition;
		this.PointOFInterestType = pointOfInterest.Type;
		this.NodeDefinitionName = definitionName;
	}

	public int EmpireIndex {get;set;}
	public GameEntityGUID CityGUID {get;set;}
	public GameEntityGUID PointOfInterestGUID {get;set;}
	public WorldPosition PointOfInterestPosition {get;set;}
	public StaticString PointOFInterestType {get;set;}
	public string NodeDefinitionName {get;set;}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.EmpireIndex = reader.GetAttribute<int>("EmpireIndex");
		this.CityGUID = new GameEntityGUID(reader.GetAttribute<ulong>("CityGUID"));
		this.PointOfInterestGUID = new GameEntityGUID(reader.GetAttribute<ulong>("PointOfInterestGUID"));
		// Rebuilds the position from the two shorts that WriteXml stores separately.
		this.PointOfInterestPosition = new WorldPosition(reader.GetAttribute<short>("PositionRow"), reader.GetAttribute<short>("PositionColumn"));
		// The type is stored as text and turned back into a StaticString here.
		this.PointOFInterestType = new StaticString(reader.GetAttribute<string>("PointOfInterestType"));
		this.NodeDefinitionName = reader.GetAttribute<string>("NodeDefinitionName");
		base.ReadXml(reader);
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("EmpireIndex", this.EmpireIndex);
		writer.WriteAttributeString<ulong>("CityGUID", this.CityGUID);
		writer.WriteAttributeString<ulong>("PointOfInterestGUID", this.PointOfInterestGUID);
		writer.WriteAttributeString<short>("PositionRow", this.PointOfInterestPosition.Row);
		writer.WriteAttributeString<short>("PositionColumn", this.PointOfInterestPosition.Column);
		writer.WriteAttributeString<string>("PointOfInterestType", this.PointOFInterestType.ToString());
		writer.WriteAttributeString<string>("NodeDefinitionName", this.NodeDefinitionName);
		base.WriteXml(writer);
	}
}
