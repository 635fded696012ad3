/*
 * Evaluable message for attacking and taming a kaiju in a region, with no account tag. It stores
 * the region index and kaiju GUID and saves them as attributes before the base data.
 */
using Cyrotor;

public class EvaluableMessage_AttackAndTameKaiju : EvaluableMessage
{
	public int RegionIndex
	{
		get;
		protected set;
	}

	public ulong KaijuGUID
	{
		get;
		protected set;
	}

	public EvaluableMessage_AttackAndTameKaiju(int regionIndex, ulong kaijuGUID) : base(BlackboardLayerID.Empire, 1, StaticString.Empty)
	{
		this.RegionIndex = regionIndex;
		this.KaijuGUID = kaijuGUID;
	}

	public EvaluableMessage_AttackAndTameKaiju() : base(BlackboardLayerID.Empire)
	{
		// Region -1 and a zero GUID mark a message that has no target until ReadXml fills them in.
		this.RegionIndex = -1;
		this.KaijuGUID = GameEntityGUID.Zero;
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.RegionIndex = reader.GetAttribute<int>("RegionIndex");
		this.KaijuGUID = reader.GetAttribute<ulong>("KaijuGUID");
		base.ReadXml(reader);
	}

	public override string Summary(Empire empire, Blackboard blackboard)
	{
		// Includes the account tag, which this class's constructor always sets to empty.
		return string.Format("{0,20} | Account {1,-10} | RegionIndex {2,-10} | KaijuGUID {3,-10} ", new object[]
		{
			"Kaiju Action",
			this.AccountTag,
			this.RegionIndex,
			this.KaijuGUID
		});
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("RegionIndex", this.RegionIndex);
		writer.WriteAttributeString<ulong>("KaijuGUID", this.KaijuGUID);
		base.WriteXml(writer);
	}
}
