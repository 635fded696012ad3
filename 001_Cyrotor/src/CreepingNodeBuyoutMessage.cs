/// <summary>
/// Empire-layer blackboard message that names an empire and a creeping node to buy out. It
/// serialises both as attributes ahead of the base message data.
/// </summary>
public class CreepingNodeBuyoutMessage : BlackboardMessage
{
	public CreepingNodeBuyoutMessage():
		base(BlackboardLayerID.Empire)
	{
	}

	public CreepingNodeBuyoutMessage(int empireIndex, GameEntityGUID nodeGUID):
		base(BlackboardLayerID.Empire)
	{
		this.EmpireIndex = empireIndex;
		this.NodeGUID = nodeGUID;
	}

	public int EmpireIndex {get;set;}
	public GameEntityGUID NodeGUID {get;set;}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		// Reads its own attributes before base.ReadXml, in the same order WriteXml writes them.
		this.EmpireIndex = reader.GetAttribute<int>("EmpireIndex");
		this.NodeGUID = new GameEntityGUID(reader.GetAttribute<ulong>("NodeGUID"));
		base.ReadXml(reader);
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("EmpireIndex", this.EmpireIndex);
		writer.WriteAttributeString<ulong>("NodeGUID", this.NodeGUID);
		base.WriteXml(writer);
	}
}
