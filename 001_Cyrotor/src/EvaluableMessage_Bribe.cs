/// <summary>
/// Evaluable message for bribing a village, charged to the military account and linked to a global
/// objective message by ID. It saves the village, cost and objective ID at XML version 2. Version-1
/// saves leave the objective ID at 0.
/// </summary>
public class EvaluableMessage_Bribe : EvaluableMessage
{
	public float Cost
	{
		get;
		protected set;
	}

	public ulong GlobalObjectiveMessageID
	{
		get;
		protected set;
	}

	public ulong VillageGUID
	{
		get;
		protected set;
	}

	public EvaluableMessage_Bribe(ulong villageGUID, ulong globalObjectiveMessageID) : base(BlackboardLayerID.Empire, 1, AILayer_AccountManager.MilitaryAccountName)
	{
		this.VillageGUID = villageGUID;
		this.Cost = 0f;
		this.GlobalObjectiveMessageID = globalObjectiveMessageID;
	}

	public EvaluableMessage_Bribe() : base(BlackboardLayerID.Empire)
	{
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		this.VillageGUID = reader.GetAttribute<ulong>("VillageGUID");
		this.Cost = reader.GetAttribute<float>("Cost");
		// GlobalObjectiveMessageID exists only from version 2, so older saves keep its default of
		// 0.
		if (version >= 2)
		{
			this.GlobalObjectiveMessageID = reader.GetAttribute<ulong>("GlobalObjectiveMessageID");
		}
		base.ReadXml(reader);
	}

	public override string Summary(Empire empire, Blackboard blackboard)
	{
		return string.Format("{0,20} | Village {1,-10} | Cost {2,-10} | ObjectiveID {3,-10}", new object[]
		{
			"Bribe",
			this.VillageGUID,
			this.Cost,
			this.GlobalObjectiveMessageID
		});
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		int version = writer.WriteVersionAttribute(2);
		writer.WriteAttributeString<ulong>("VillageGUID", this.VillageGUID);
		writer.WriteAttributeString<float>("Cost", this.Cost);
		if (version >= 2)
		{
			writer.WriteAttributeString<ulong>("GlobalObjectiveMessageID", this.GlobalObjectiveMessageID);
		}
		base.WriteXml(writer);
	}
}
