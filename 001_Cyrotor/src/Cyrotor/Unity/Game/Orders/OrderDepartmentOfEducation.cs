/*
 * Toggle-style orders switch an army or city behaviour on or off. Each holds the GUIDs of the
 * entities involved plus a flag, and exposes a fixed authentication path through Path. Every class
 * keeps the same contract with the base Order: Pack calls base.Pack and then writes its own
 * fields, and Unpack calls base.Unpack and reads the same fields in exactly the same order and
 * width. GUIDs travel as 64-bit unsigned integers and flags as single bytes. OrderToggleCatspaw
 * also carries a cost list rebuilt by reflection from type names, and OrderToggleRoundUp encodes a
 * three-way choice as two booleans.
 */
using System;
using System.IO;

namespace Cyrotor.Unity.Game.Orders
{
	/// <summary>
	/// Targets an army at a point of interest. The three-argument constructor fixes State to false,
	/// while the four-argument one takes the state from the caller.
	/// </summary>
	public class OrderToggleAspirate : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleAspirate(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, global::Cyrotor.Unity.Game.GameEntityGUID pointOfInterestGuid) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.PointOfInterestGuid = pointOfInterestGuid;
			this.State = false;
		}
		/// <summary>
		/// The bool parameter sits between the two GUIDs, so the overload is chosen by position.
		/// Passing only the two GUIDs selects the constructor above.
		/// </summary>
		public OrderToggleAspirate(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state, global::Cyrotor.Unity.Game.GameEntityGUID pointOfInterestGuid) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
            this.PointOfInterestGuid = pointOfInterestGuid;
			this.State = state;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleAspirate");

		public Cyrotor.StaticString ArmyActionName { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID PointOfInterestGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleAspirate.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }
		/// <summary>
		/// After the base fields the layout is army GUID (8 bytes), point-of-interest GUID (8
		/// bytes), then the state (1 byte).
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write((ulong)this.PointOfInterestGuid);
			writer.Write(this.State);
		}
		public override void Unpack(System.IO.BinaryReader reader)
		{
			// Reads back at the offsets Pack wrote, so adding a field means adding it at the same
			// position in both methods.
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.PointOfInterestGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}
	/// <summary>
	/// Carries only an army and the desired on/off state. On the wire this is the army GUID
	/// followed by one state byte.
	/// </summary>
	public class OrderToggleAutoExplore : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleAutoExplore(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.State = state;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleAutoExplore");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleAutoExplore.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }

		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.State);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Toggle order that can also carry a cost list. Unlike the taming orders, nothing is written
	/// after the costs, so the cost block ends the record.
	/// </summary>
	public class OrderToggleCatspaw : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleCatspaw(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool activate) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.Activate = activate;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleCatspaw");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleCatspaw.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool Activate { get; set; }

		/// <summary>
		/// The constructor leaves this null. Pack writes a null list as count 0, and Unpack then
		/// produces an empty array.
		/// </summary>
		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity | global::Cyrotor.Unity.Game.Orders.Order.Control.DataAuthorization)]
		public global::IConstructionCost[] CatspawCost { get; set; }

		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			// Activate is written before the cost block, so Unpack must read the flag before the
			// count.
			writer.Write(this.Activate);
			if (this.CatspawCost == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(this.CatspawCost.Length);
				for (int i = 0; i < this.CatspawCost.Length; i++)
				{
					global::IConstructionCost constructionCost = this.CatspawCost[i];
					// Each cost's concrete type name goes before its own bytes, so
					// CreateConstructionCost can choose the class to instantiate on the receiving
					// side.
					writer.Write(constructionCost.GetType().FullName);
					constructionCost.Serialize(writer);
				}
			}
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.Activate = reader.ReadBoolean();
			int costCount = reader.ReadInt32();
			// Guards the allocation against a negative count, or, on a seekable stream, a count
			// above the remaining bytes, since every entry takes at least the one-byte length
			// prefix of its type name. For example, 3 bytes left and a count of 4 throws
			// InvalidDataException.
			if (costCount < 0 || (reader.BaseStream.CanSeek && costCount > reader.BaseStream.Length - reader.BaseStream.Position))
			{
				throw new System.IO.InvalidDataException("Invalid construction cost count.");
			}
			this.CatspawCost = new global::IConstructionCost[costCount];
			for (int i = 0; i < this.CatspawCost.Length; i++)
			{
				// Each entry is created first and then fills itself from the stream. A cost whose
				// Deserialize reads a different number of bytes than its Serialize wrote would
				// throw off every entry after it.
				this.CatspawCost[i] = OrderToggleCatspaw.CreateConstructionCost(reader.ReadString());
				global::Cyrotor.Diagnostics.Assert(this.CatspawCost[i] != null);
				this.CatspawCost[i].Deserialize(reader);
			}
		}

		private static global::IConstructionCost CreateConstructionCost(string typeName)
		{
			// An unknown, abstract or unrelated type name raises InvalidDataException here rather
			// than producing a null entry. A resolved type also needs a parameterless constructor
			// for Activator.CreateInstance.
			System.Type type = System.Type.GetType(typeName);
			if (type == null || type.IsAbstract || !typeof(global::IConstructionCost).IsAssignableFrom(type))
			{
				throw new System.IO.InvalidDataException("Invalid construction cost type.");
			}
			return System.Activator.CreateInstance(type) as global::IConstructionCost;
		}
	}

	/// <summary>
	/// Names both the acting army and the creeping node, and carries an explicit NewToggleState
	/// alongside the two GUIDs.
	/// </summary>
	public class OrderToggleDismantleCreepingNode : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleDismantleCreepingNode(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, global::Cyrotor.Unity.Game.GameEntityGUID creepingNodeGUID, bool newToggleState) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.CreepingNodeGuid = creepingNodeGUID;
			this.NewToggleState = newToggleState;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleDismantleCreepingNode");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID CreepingNodeGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool NewToggleState { get; set; }
		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleDismantleCreepingNode.AuthenticationPath;
			}
		}
		/// <summary>
		/// Writes the army GUID, the node GUID and then the state byte. Unpack reads them back in
		/// that order.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write((ulong)this.CreepingNodeGuid);
			writer.Write(this.NewToggleState);
		}
		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.CreepingNodeGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.NewToggleState = reader.ReadBoolean();
		}
	}
	/// <summary>
	/// Same shape and layout as the creeping-node order, with a device GUID in place of the node
	/// GUID.
	/// </summary>
	public class OrderToggleDismantleDevice : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleDismantleDevice(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, global::Cyrotor.Unity.Game.GameEntityGUID deviceGUID, bool newToggleState) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.DeviceGuid = deviceGUID;
			this.NewToggleState = newToggleState;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleDismantleDevice");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID DeviceGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool NewToggleState { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleDismantleDevice.AuthenticationPath;
			}
		}

		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write((ulong)this.DeviceGuid);
			writer.Write(this.NewToggleState);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.DeviceGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.NewToggleState = reader.ReadBoolean();
		}
	}
	/// <summary>
	/// Built from live Army and City objects. The empire index comes from army.Empire.Index, so
	/// both arguments must be non-null and the army must have an empire.
	/// </summary>
	public class OrderToggleEarthquake : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleEarthquake(Army army, City city) : base(army.Empire.Index)
		{
			this.ArmyGuid = army.GUID;
			this.CityGuid = city.GUID;
			NewToggleState = false;
			this.ArmyActionName = StaticString.Empty;
		}

		/// <summary>
		/// Runs the two-argument constructor first, so NewToggleState is still false and only the
		/// action name differs from that overload.
		/// </summary>
		public OrderToggleEarthquake(Army army, City city, StaticString armyActionName) : this(army, city)
		{
			this.ArmyActionName = armyActionName;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleEarthquake");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.StaticString ArmyActionName { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID CityGuid { get; set; }

		/// <summary>
		/// Unlike the other fields here, the toggle state is flagged for DataAuthorization as well
		/// as GameEntity.
		/// </summary>
		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity | global::Cyrotor.Unity.Game.Orders.Order.Control.DataAuthorization)]
		public bool NewToggleState { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return global::Cyrotor.Unity.Game.Orders.OrderToggleEarthquake.AuthenticationPath;
			}
		}

		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			// The wire order differs from the declaration order: action name string, army GUID,
			// state byte, city GUID. Unpack follows this written order, not the property order.
			writer.Write(this.ArmyActionName.ToString());
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.NewToggleState);
			writer.Write((ulong)this.CityGuid);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			// Rebuilds the name and GUIDs through constructors rather than casts, reading them in
			// the order Pack wrote them.
			this.ArmyActionName = new Cyrotor.StaticString(reader.ReadString());
			this.ArmyGuid = new global::Cyrotor.Unity.Game.GameEntityGUID(reader.ReadUInt64());
			this.NewToggleState = reader.ReadBoolean();
			this.CityGuid = new global::Cyrotor.Unity.Game.GameEntityGUID(reader.ReadUInt64());
		}
	}
	/// <summary>
	/// Holds an army and an on/off state only. The layout is the army GUID followed by one byte.
	/// </summary>
	public class OrderToggleGuard : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleGuard(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.State = state;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderToggleGuard");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleGuard.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }

		/// <summary>
		/// base.Pack comes first so the base fields precede the army GUID. Unpack depends on that
		/// order.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.State);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}
	/// <summary>
	/// AuthenticationPath is private here, so other code reaches this order's path only through the
	/// Path property.
	/// </summary>
	public class OrderToggleNavalSiege : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleNavalSiege(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID cityGuid, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state) : base(empireIndex)
		{
			this.CityGuid = cityGuid;
			this.ArmyGuid = armyGuid;
			this.State = state;
		}

		private static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTheInterior/OrderToggleNavalSiege");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID CityGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleNavalSiege.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }

		/// <summary>
		/// The city GUID comes before the army GUID, matching the constructor's argument order.
		/// Unpack likewise reads the city first.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.CityGuid);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.State);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.CityGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}
	/// <summary>
	/// The two-argument constructor sets only the army and a false State, leaving
	/// PointOfInterestGuid at its default value. The four-argument one sets all three.
	/// </summary>
	public class OrderTogglePillage : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderTogglePillage(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.State = false;
		}
		public OrderTogglePillage(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state, global::Cyrotor.Unity.Game.GameEntityGUID pointOfInterestGuid) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
            this.PointOfInterestGuid = pointOfInterestGuid;
			this.State = state;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderTogglePillage");

		public Cyrotor.StaticString ArmyActionName { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID PointOfInterestGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderTogglePillage.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }
		/// <summary>
		/// Both GUIDs are always written, including a default point-of-interest GUID from the
		/// shorter constructor, so the record length does not depend on which constructor was used.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write((ulong)this.PointOfInterestGuid);
			writer.Write(this.State);
		}
		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.PointOfInterestGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}
	public class OrderTogglePrivateers : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderTogglePrivateers(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state) : base(empireIndex)
		{
			this.ArmyGuid = armyGuid;
			this.State = state;
			// Starts at -1 until the caller assigns a value. It travels as a 4-byte float after
			// the state byte.
			this.NumberOfActionPointsToSpend = -1.0f;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfDefense/OrderTogglePrivateers");

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public float NumberOfActionPointsToSpend { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderTogglePrivateers.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }

		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.State);
			// The float goes out as four bytes, and Unpack must read it with ReadSingle to stay
			// aligned.
			writer.Write(this.NumberOfActionPointsToSpend);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
			this.NumberOfActionPointsToSpend = reader.ReadSingle();
		}
	}
	/// <summary>
	/// Targets a city rather than an army, and expresses Toggle, ForceOn or ForceOff as two
	/// booleans instead of sending the enum.
	/// </summary>
	public class OrderToggleRoundUp : Cyrotor.Unity.Game.Orders.Order
	{
		public enum ToggleType
		{
			Toggle,
			ForceOn,
			ForceOff
		}

		public OrderToggleRoundUp(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID cityGuid, ToggleType toggleType = ToggleType.Toggle) : base(empireIndex)
		{
			this.CityGUID = cityGuid;
			// The ToggleType maps to the pair (ForceOn, ForceOff): Toggle gives (false, false),
			// ForceOn gives (true, false), and ForceOff gives (false, true). The constructor never
			// sets both to true.
			this.ForceOn = (toggleType == ToggleType.ForceOn);
			this.ForceOff = (toggleType == ToggleType.ForceOff);
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTheInterior/OrderToggleRoundUp");
		/// <summary>
		/// Unlike the neighbouring orders, none of the three properties in this class carries an
		/// Order.Flow attribute.
		/// </summary>
		public global::Cyrotor.Unity.Game.GameEntityGUID CityGUID { get; set; }

		public bool ForceOn { get; set; }

		public bool ForceOff { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleRoundUp.AuthenticationPath;
			}
		}

		/// <summary>
		/// Writes the city GUID, then ForceOn and ForceOff as one byte each, in the same order
		/// Unpack reads them.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.CityGUID);
			writer.Write(this.ForceOn);
			writer.Write(this.ForceOff);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.CityGUID = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.ForceOn = reader.ReadBoolean();
			this.ForceOff = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Same fields and layout as OrderToggleNavalSiege, with a public authentication path of its
	/// own.
	/// </summary>
	public class OrderToggleSiege : Cyrotor.Unity.Game.Orders.Order
	{
		public OrderToggleSiege(int empireIndex, global::Cyrotor.Unity.Game.GameEntityGUID cityGuid, global::Cyrotor.Unity.Game.GameEntityGUID armyGuid, bool state) : base(empireIndex)
		{
			this.CityGuid = cityGuid;
			this.ArmyGuid = armyGuid;
			this.State = state;
		}

		public static Cyrotor.StaticString AuthenticationPath = new Cyrotor.StaticString("DepartmentOfTheInterior/OrderToggleSiege");
		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID ArmyGuid { get; set; }

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public global::Cyrotor.Unity.Game.GameEntityGUID CityGuid { get; set; }

		public override global::Cyrotor.StaticString Path
		{
			get
			{
				return OrderToggleSiege.AuthenticationPath;
			}
		}

		[global::Cyrotor.Unity.Game.Orders.Order.Flow(global::Cyrotor.Unity.Game.Orders.Order.Control.GameEntity)]
		public bool State { get; set; }

		/// <summary>
		/// The city GUID is written before the army GUID, and the state byte comes last.
		/// </summary>
		public override void Pack(System.IO.BinaryWriter writer)
		{
			base.Pack(writer);
			writer.Write((ulong)this.CityGuid);
			writer.Write((ulong)this.ArmyGuid);
			writer.Write(this.State);
		}

		public override void Unpack(System.IO.BinaryReader reader)
		{
			base.Unpack(reader);
			this.CityGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.ArmyGuid = (global::Cyrotor.Unity.Game.GameEntityGUID)reader.ReadUInt64();
			this.State = reader.ReadBoolean();
		}
	}
}
