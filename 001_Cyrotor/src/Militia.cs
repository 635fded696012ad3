using Cyrotor;

/// <summary>
/// The units that a city raises to defend itself; how many follows the city's ownership.
/// </summary>
public class Militia : Garrison, IGameEntity
{
	private readonly GameEntityGUID guid;

	public Militia(GameEntityGUID guid) : base("Militia#" + guid)
	{
		this.guid = guid;
	}

	public override GameEntityGUID GUID
	{
		get
		{
			return this.guid;
		}
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.guid);
		base.WriteXml(writer);
	}
}
