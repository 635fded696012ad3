/*
 * Requests that a kaiju be untamed, with options to relocate it, record a stunning empire and
 * auto-tame it after defeat. The request is serialized together with a list of cost objects of
 * varying concrete types. The three constructors chain, each applying the previous one's defaults
 * before setting its own arguments. Pack writes each cost's type name ahead of its data so that
 * Unpack can recreate the right type.
 */
using System;
using System.IO;

public class OrderUntameKaiju : Order
{
	/// <summary>
	/// The empire index comes from the kaiju's major empire. The defaults are no stunning empire
	/// (-1), no costs, zero action points, a spawn position of WorldPosition.Zero, and taming
	/// allowed for the stunner. ClearMilitias and AutoTameAfterDefeat stay false here.
	/// </summary>
	public OrderUntameKaiju(Kaiju kaiju) : base(kaiju.MajorEmpire.Index)
	{
		this.KaijuGUID = kaiju.GUID;
		this.StunningEmpireIndex = -1;
		this.Relocate = false;
		this.UntameCost = new IConstructionCost[0];
		this.ActionPointsCost = 0.0;
		this.SpawnWorldPosition = WorldPosition.Zero;
		this.StunnerEmpireCanTameKaiju = true;
	}

	public OrderUntameKaiju(Kaiju kaiju, bool relocate) : this(kaiju)
	{
		this.Relocate = relocate;
		this.StunnerEmpireCanTameKaiju = true;
	}

	public OrderUntameKaiju(Kaiju kaiju, bool relocate, int stunningEmpireIndex, bool autoTameAfterDefeat) : this(kaiju, relocate)
	{
		this.StunningEmpireIndex = stunningEmpireIndex;
		this.AutoTameAfterDefeat = autoTameAfterDefeat;
		this.StunnerEmpireCanTameKaiju = true;
	}

	public static StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderUntameKaiju";

	[Order.Flow(Order.Control.Immutable)]
	public double ActionPointsCost { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public GameEntityGUID KaijuGUID { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool Relocate { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool ClearMilitias { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public int StunningEmpireIndex { get; set; }

	[Order.Flow(Order.Control.Immutable)]
	public IConstructionCost[] UntameCost { get; set; }

	[Order.Flow(Order.Control.Immutable)]
	public WorldPosition SpawnWorldPosition { get; set; }

	[Order.Flow(Order.Control.Mutable)]
	public bool AutoTameAfterDefeat { get; set; }

	[Order.Flow(Order.Control.Immutable)]
	public bool StunnerEmpireCanTameKaiju { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderUntameKaiju.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.KaijuGUID);
		writer.Write(this.Relocate);
		writer.Write(this.ClearMilitias);
		writer.Write(this.StunningEmpireIndex);
		writer.Write(this.UntameCost.Length);
		for (int i = 0; i < this.UntameCost.Length; i++)
		{
			IConstructionCost constructionCost = this.UntameCost[i];
			// Unpack hands the full type name written here to Type.GetType, so each cost type must
			// be resolvable by that name on the reading side.
			writer.Write(constructionCost.GetType().FullName);
			constructionCost.Serialize(writer);
		}
		writer.Write(this.ActionPointsCost);
		writer.Write(this.SpawnWorldPosition.Row);
		writer.Write(this.SpawnWorldPosition.Column);
		writer.Write(this.AutoTameAfterDefeat);
		writer.Write(this.StunnerEmpireCanTameKaiju);
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.KaijuGUID = reader.ReadUInt64();
		this.Relocate = reader.ReadBoolean();
		this.ClearMilitias = reader.ReadBoolean();
		this.StunningEmpireIndex = reader.ReadInt32();
		this.UntameCost = new IConstructionCost[reader.ReadInt32()];
		for (int i = 0; i < this.UntameCost.Length; i++)
		{
			Type type = Type.GetType(reader.ReadString());
			// Before creating an instance, this rejects names that resolve to nothing, to an
			// abstract type, or to a type that does not implement IConstructionCost.
			// Activator.CreateInstance then needs a public parameterless constructor.
			if (type == null || type.IsAbstract || !typeof(IConstructionCost).IsAssignableFrom(type))
			{
				throw new InvalidDataException("Unexpected construction cost type.");
			}
			this.UntameCost[i] = (Activator.CreateInstance(type) as IConstructionCost);
			this.UntameCost[i].Deserialize(reader);
		}
		this.ActionPointsCost = reader.ReadDouble();
		short row = reader.ReadInt16();
		short column = reader.ReadInt16();
		this.SpawnWorldPosition = new WorldPosition(row, column);
		this.AutoTameAfterDefeat = reader.ReadBoolean();
		this.StunnerEmpireCanTameKaiju = reader.ReadBoolean();
	}
}
