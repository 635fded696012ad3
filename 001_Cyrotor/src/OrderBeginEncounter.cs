using System.Collections.Generic;
using System.IO;
using Cyrotor;

/// <summary>
/// Begins an encounter's battle: the server deploys its units, each on its tile of the battle
/// zone.
/// </summary>
public class OrderBeginEncounter : Order
{
	public static StaticString AuthenticationPath = "GameServer/OrderBeginEncounter";

	public OrderBeginEncounter(GameEntityGUID encounterGUID) : base(-1)
	{
		this.EncounterGUID = encounterGUID;
		this.DeploymentPositions = new Dictionary<GameEntityGUID, WorldPosition>();
	}

	[Order.Flow(Order.Control.Server)]
	public GameEntityGUID EncounterGUID { get; private set; }

	/// <summary>
	/// Gets the tile of each unit, by the unit's GUID.
	/// </summary>
	[Order.Flow(Order.Control.Server)]
	public Dictionary<GameEntityGUID, WorldPosition> DeploymentPositions { get; private set; }

	/// <summary>
	/// Gets or sets whether the client only watches the battle, none of its empires taking part;
	/// the server stand-in's one client plays every empire, so it is never a spectator.
	/// </summary>
	[Order.Flow(Order.Control.Server)]
	public bool Spectator { get; set; }

	public override StaticString Path
	{
		get
		{
			return OrderBeginEncounter.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.EncounterGUID);
		writer.Write(this.Spectator);
		writer.Write(this.DeploymentPositions.Count);
		foreach (KeyValuePair<GameEntityGUID, WorldPosition> deploymentPosition in this.DeploymentPositions)
		{
			writer.Write(deploymentPosition.Key);
			writer.Write(deploymentPosition.Value.Row);
			writer.Write(deploymentPosition.Value.Column);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EncounterGUID = reader.ReadUInt64();
		this.Spectator = reader.ReadBoolean();
		this.DeploymentPositions = new Dictionary<GameEntityGUID, WorldPosition>();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			this.DeploymentPositions.Add(reader.ReadUInt64(), new WorldPosition(reader.ReadInt16(), reader.ReadInt16()));
		}
	}
}
