using System.IO;
using Cyrotor;
using Cyrotor.Unity.Game.Orders;

/// <summary>
/// Registers the regional effects that a provider gives: the server works out which effects and
/// where (one entry per effect and target region, each with a new GUID), the clients register
/// them in their regions. The server gives it for the game, through the first empire's
/// department of the interior.
/// </summary>
public class OrderRegisterRegionalEffects : Order
{
	public static readonly StaticString AuthenticationPath = "DepartmentOfTheInterior/OrderRegisterRegionalEffects";

	public OrderRegisterRegionalEffects(GameEntityGUID effectsProviderGUID) : base(0)
	{
		this.EffectsProviderGUID = effectsProviderGUID;
		this.EffectsData = new OrderRegisterRegionalEffects.EffectData[0];
	}

	[Order.Flow(Order.Control.GameEntity)]
	public GameEntityGUID EffectsProviderGUID { get; set; }

	[Order.Flow(Order.Control.Server)]
	public OrderRegisterRegionalEffects.EffectData[] EffectsData { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderRegisterRegionalEffects.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.EffectsProviderGUID);
		writer.Write(this.EffectsData.Length);
		for (int index = 0; index < this.EffectsData.Length; index++)
		{
			writer.Write(this.EffectsData[index].GUID);
			writer.Write(this.EffectsData[index].DefinitionName);
			writer.Write(this.EffectsData[index].TargetRegionIndex);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EffectsProviderGUID = reader.ReadUInt64();
		this.EffectsData = new OrderRegisterRegionalEffects.EffectData[reader.ReadInt32()];
		for (int index = 0; index < this.EffectsData.Length; index++)
		{
			this.EffectsData[index] = new OrderRegisterRegionalEffects.EffectData(reader.ReadUInt64(), reader.ReadString(), reader.ReadInt32());
		}
	}

	/// <summary>
	/// One effect to register: its GUID, its definition and the region it goes to.
	/// </summary>
	public struct EffectData
	{
		public EffectData(ulong guid, string definitionName, int targetRegionIndex)
		{
			this.GUID = guid;
			this.DefinitionName = definitionName;
			this.TargetRegionIndex = targetRegionIndex;
		}

		public ulong GUID { get; private set; }

		public string DefinitionName { get; private set; }

		public int TargetRegionIndex { get; private set; }
	}
}
