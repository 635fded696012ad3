/*
 * Names the battle action that one contender picks in one encounter. OrderContender handles the
 * encounter and contender GUIDs, and this class appends only the action name.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// A contender chooses a battle action for its units that hold it.
/// </summary>
public class OrderSelectBattleAction : OrderContender
{
	public static StaticString AuthenticationPath = "GameServer/OrderSelectBattleAction";

	public OrderSelectBattleAction(int empireIndex, GameEntityGUID encounterGUID, GameEntityGUID contenderGUID, StaticString battleActionName) : base(empireIndex, encounterGUID, contenderGUID)
	{
		this.BattleActionName = battleActionName;
	}

	[Order.Flow(Order.Control.Client)]
	public StaticString BattleActionName { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderSelectBattleAction.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		// The name is written last, after the base GUIDs, and Unpack reads it back with ReadString
		// at the same position.
		writer.Write(this.BattleActionName);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.BattleActionName = reader.ReadString();
	}
}
