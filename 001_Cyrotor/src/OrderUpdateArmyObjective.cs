/*
 * Asks to change the quest objective of an army. It serializes as the army's 64-bit id followed by
 * whatever the objective's own Serialize writes.
 */
using System.IO;

public class OrderUpdateArmyObjective : Order
{
	public OrderUpdateArmyObjective(int empireIndex, GameEntityGUID armyGUID, QuestArmyObjective objective) : base(empireIndex)
	{
		this.ArmyGUID = armyGUID;
		this.Objective = objective;
	}

	public static StaticString AuthenticationPath = "DepartmentOfDefense/OrderUpdateObjective";

	public override StaticString Path
	{
		get
		{
			return OrderUpdateArmyObjective.AuthenticationPath;
		}
	}

	public GameEntityGUID ArmyGUID { get; set; }

	public QuestArmyObjective Objective { get; set; }

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.ArmyGUID);
		// Objective must be set before packing, since its own method writes the data.
		this.Objective.Serialize(writer);
	}

	public override string ToString()
	{
		return base.ToString() + string.Format(", empire: {0}, guid: {1:X8}, objective: {2}", this.EmpireIndex, this.ArmyGUID, this.Objective.ToString());
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.ArmyGUID = reader.ReadUInt64();
		// A new objective is created before Deserialize fills it, so Unpack never relies on the
		// existing Objective value.
		this.Objective = new QuestArmyObjective();
		this.Objective.Deserialize(reader);
	}
}
