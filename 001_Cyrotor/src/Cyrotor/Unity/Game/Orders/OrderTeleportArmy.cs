/*
 * Orders an army to move directly to a map position. The order carries the army GUID, the
 * destination, an action name, an action-point amount and a cooldown duration. The constructor
 * sets the army, the destination and an empty action name, and the caller fills in the two floats.
 * After the base fields, Pack and Unpack share a fixed layout: army GUID, action name string,
 * action points, cooldown, then the destination row and column.
 */
using System.IO;
using Cyrotor.Unity.Framework;

namespace Cyrotor.Unity.Game.Orders
{
	public class OrderTeleportArmy : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderTeleportArmy(int empireIndex, GameEntityGUID armyGUID, WorldPosition destination) : base(empireIndex)
		{
			this.ArmyGUID = armyGUID;
			this.ArmyActionName = StaticString.Empty;
			this.Destination = destination;
		}

		public static StaticString AuthenticationPath = new StaticString("DepartmentOfTransportation/OrderTeleportArmy");
		[Order.Flow(Order.Control.GameEntity)]
		public StaticString ArmyActionName { get; set; }
		[Order.Flow(Order.Control.GameEntity)]
		public float ArmyActionCooldownDuration { get; set; }
		/// <summary>
		/// ArmyGUID and Destination have private setters, so only the constructor and Unpack assign
		/// them.
		/// </summary>
		[Order.Flow(Order.Control.GameEntity)]
		public GameEntityGUID ArmyGUID { get; private set; }

		[Order.Flow(Order.Control.GameEntity)]
		public WorldPosition Destination { get; private set; }
		[Order.Flow(Order.Control.GameEntity)]
		public float NumberOfActionPointsToSpend { get; set; }
		public override StaticString Path
		{
		    get
		    {
		        return AuthenticationPath;
		    }
		}

		public override void Pack(BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGUID);
			writer.Write(this.ArmyActionName.ToString());
			writer.Write(this.NumberOfActionPointsToSpend);
			writer.Write(this.ArmyActionCooldownDuration);
			// Unpack reads row and column back as 16-bit integers, so this pair must stay two
			// bytes each for the layout to line up.
			writer.Write(this.Destination.Row);
			writer.Write(this.Destination.Column);
		}

		public override string ToString()
		{
			// Appends the empire index, army GUID and destination to the base description.
			return base.ToString() + string.Format(", empire: {0}, guid: {1:X8}, destination: {2}", this.EmpireIndex, this.ArmyGUID, this.Destination);
		}

		public override void Unpack(BinaryReader reader)
		{
			base.Unpack(reader);
			ArmyGUID = (GameEntityGUID)reader.ReadUInt64();
			ArmyActionName = (StaticString)reader.ReadString();
			NumberOfActionPointsToSpend = reader.ReadSingle();
			ArmyActionCooldownDuration = reader.ReadSingle();
			short row = reader.ReadInt16();
			short column = reader.ReadInt16();
			Destination = new WorldPosition(row, column);
		}
	}
}
