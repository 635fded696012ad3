/*
 * Two kaiju-taming orders carry the target kaiju, the instigating army and a tame cost as binary
 * data. Each constructor fills in the GUIDs. The caller sets TameCost and
 * NumberOfActionPointsToSpend afterwards. Pack writes the base order fields, both GUIDs, a cost
 * count, each cost as its runtime type name followed by its own bytes, and finally the action
 * points as a double. Unpack reads the same fields in the same order and rebuilds each cost by
 * reflection from the stored type name. The two classes share this layout and differ in the path
 * string they return.
 */
using System.IO;
using Cyrotor.Unity.Framework;

namespace Cyrotor.Unity.Game.Orders
{
	public class OrderTameKaiju : Order
	{
		public OrderTameKaiju(int empireIndex, Kaiju kaiju, Army armyInstigator = null) : base(empireIndex)
		{
			// The kaiju is dereferenced at once, so a null kaiju throws here.
			this.KaijuGUID = kaiju.GUID;
			// Without an instigating army the order stores GameEntityGUID.Zero, so the constructor
			// always leaves this field assigned.
			if (armyInstigator != null)
			{
				this.ArmyInstigatorGUID = armyInstigator.GUID;
			}
			else
			{
				this.ArmyInstigatorGUID = GameEntityGUID.Zero;
			}
		}

		public static StaticString AuthenticationPath = new StaticString("DepartmentOfTheInterior/OrderTameKaiju");

		[Order.Flow(Order.Control.GameEntity)]
		public GameEntityGUID KaijuGUID { get; set; }

		[Order.Flow(Order.Control.GameEntity)]
		public GameEntityGUID ArmyInstigatorGUID { get; set; }

		/// <summary>
		/// In this class only the cost array and the action points combine the GameEntity flag with
		/// DataAuthorization.
		/// </summary>
		[Order.Flow(Order.Control.GameEntity | Order.Control.DataAuthorization)]
		public IConstructionCost[] TameCost { get; set; }

		[Order.Flow(Order.Control.GameEntity | Order.Control.DataAuthorization)]
		public double NumberOfActionPointsToSpend { get; set; }

		public override StaticString Path
		{
			get
			{
				return OrderTameKaiju.AuthenticationPath;
			}
		}

		public override void Pack(BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)KaijuGUID);
			writer.Write((ulong)ArmyInstigatorGUID);
			// A null cost array goes out as a count of 0, so after a round trip the receiver holds
			// an empty array, not null.
			if (TameCost == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(TameCost.Length);
				for (int i = 0; i < TameCost.Length; i++)
				{
					IConstructionCost constructionCost = TameCost[i];
					// The type name goes before the cost's own bytes so Unpack can create the
					// right concrete class before asking it to read the rest. Each cost's
					// Serialize and Deserialize must use the same number of bytes, or the
					// following fields shift.
					writer.Write(constructionCost.GetType().FullName);
					constructionCost.Serialize(writer);
				}
			}
			writer.Write(NumberOfActionPointsToSpend);
		}

		public override void Unpack(BinaryReader reader)
		{
			base.Unpack(reader);
			KaijuGUID = (GameEntityGUID)reader.ReadUInt64();
			ArmyInstigatorGUID = (GameEntityGUID)reader.ReadUInt64();
			int costCount = reader.ReadInt32();
			// Rejects a negative count. On a seekable stream it also rejects a count larger than
			// the bytes left, because each entry needs at least the one-byte length prefix of its
			// type name. With Length 100 and Position 90, a count of 50 throws before the array is
			// allocated. Non-seekable streams only get the negative check.
			if (costCount < 0 || (reader.BaseStream.CanSeek && costCount > reader.BaseStream.Length - reader.BaseStream.Position))
			{
				throw new InvalidDataException("Invalid construction cost count.");
			}
			TameCost = new IConstructionCost[costCount];
			for (int i = 0; i < TameCost.Length; i++)
			{
				TameCost[i] = CreateConstructionCost(reader.ReadString());
				global::Cyrotor.Diagnostics.Assert(TameCost[i] != null);
				TameCost[i].Deserialize(reader);
			}
            NumberOfActionPointsToSpend = reader.ReadDouble();
		}

		private static IConstructionCost CreateConstructionCost(string typeName)
		{
			// Type.GetType receives only the FullName written by Pack, so the concrete type must
			// be resolvable from that name alone. An unresolved, abstract or non-IConstructionCost
			// type raises InvalidDataException instead of yielding null.
			System.Type type = System.Type.GetType(typeName);
			if (type == null || type.IsAbstract || !typeof(IConstructionCost).IsAssignableFrom(type))
			{
				throw new InvalidDataException("Invalid construction cost type.");
			}
			// Activator.CreateInstance needs a parameterless constructor on the concrete type. The
			// checks above ensure the as-cast succeeds once an instance exists.
			return System.Activator.CreateInstance(type) as IConstructionCost;
		}
	}
	/// <summary>
	/// Same fields, wire layout and count and type checks as OrderTameKaiju, under its own
	/// authentication path.
	/// </summary>
	public class OrderTameUnstunnedKaiju : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderTameUnstunnedKaiju(int empireIndex, Kaiju kaiju, Army armyInstigator = null) : base(empireIndex)
		{
			this.KaijuGUID = kaiju.GUID;
			if (armyInstigator != null)
			{
				this.ArmyInstigatorGUID = armyInstigator.GUID;
			}
			else
			{
				this.ArmyInstigatorGUID = GameEntityGUID.Zero;
			}
		}

		public static StaticString AuthenticationPath = new StaticString("DepartmentOfTheInterior/OrderTameUnstunnedKaiju");

		[Order.Flow(Order.Control.GameEntity)]
		public GameEntityGUID KaijuGUID { get; set; }

		[Order.Flow(Order.Control.GameEntity)]
		public GameEntityGUID ArmyInstigatorGUID { get; set; }

		[Order.Flow(Order.Control.GameEntity | Order.Control.DataAuthorization)]
		public IConstructionCost[] TameCost { get; set; }

		[Order.Flow(Order.Control.GameEntity | Order.Control.DataAuthorization)]
		public double NumberOfActionPointsToSpend { get; set; }

		public override StaticString Path
		{
			get
			{
				return OrderTameUnstunnedKaiju.AuthenticationPath;
			}
		}

		public override void Pack(BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)KaijuGUID);
			writer.Write((ulong)ArmyInstigatorGUID);
			if (TameCost == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(TameCost.Length);
				for (int i = 0; i < TameCost.Length; i++)
				{
					IConstructionCost constructionCost = TameCost[i];
					writer.Write(constructionCost.GetType().FullName);
					constructionCost.Serialize(writer);
				}
			}
			writer.Write(NumberOfActionPointsToSpend);
		}

		public override void Unpack(BinaryReader reader)
		{
			base.Unpack(reader);
			KaijuGUID = (GameEntityGUID)reader.ReadUInt64();
			ArmyInstigatorGUID = (GameEntityGUID)reader.ReadUInt64();
			int costCount = reader.ReadInt32();
			if (costCount < 0 || (reader.BaseStream.CanSeek && costCount > reader.BaseStream.Length - reader.BaseStream.Position))
			{
				throw new InvalidDataException("Invalid construction cost count.");
			}
			TameCost = new IConstructionCost[costCount];
			for (int i = 0; i < TameCost.Length; i++)
			{
				TameCost[i] = CreateConstructionCost(reader.ReadString());
				global::Cyrotor.Diagnostics.Assert(TameCost[i] != null);
				TameCost[i].Deserialize(reader);
			}
            NumberOfActionPointsToSpend = reader.ReadDouble();
		}

		private static IConstructionCost CreateConstructionCost(string typeName)
		{
			System.Type type = System.Type.GetType(typeName);
			if (type == null || type.IsAbstract || !typeof(IConstructionCost).IsAssignableFrom(type))
			{
				throw new InvalidDataException("Invalid construction cost type.");
			}
			return System.Activator.CreateInstance(type) as IConstructionCost;
		}
	}
}
