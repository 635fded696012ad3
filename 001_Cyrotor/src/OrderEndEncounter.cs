/*
 * Reports the end of an encounter, issued with empire index -1, together with a result for each
 * contender keyed by its GUID. The caller fills the results dictionary after construction. Pack
 * writes the count and then each key and result, and Unpack rebuilds the dictionary from that
 * count.
 */
using System.Collections.Generic;
using System.IO;
using Cyrotor;

/// <summary>
/// Ends an encounter whose battle is over, with the result of each contender.
/// </summary>
public class OrderEndEncounter : Order
{
	public static StaticString AuthenticationPath = "GameServer/OrderEndEncounter";

	public OrderEndEncounter(GameEntityGUID encounterGUID) : base(-1)
	{
		this.EncounterGUID = encounterGUID;
		this.EncounterResults = new Dictionary<GameEntityGUID, EncounterResult>();
	}

	[Order.Flow(Order.Control.Server)]
	public GameEntityGUID EncounterGUID { get; private set; }

	/// <summary>
	/// Gets the result of each contender, by its GUID.
	/// </summary>
	[Order.Flow(Order.Control.Server)]
	public Dictionary<GameEntityGUID, EncounterResult> EncounterResults { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderEndEncounter.AuthenticationPath;
		}
	}

	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.EncounterGUID);
		// The count tells Unpack how many pairs follow, and with no results only 0 is written. Two
		// results are written as 2, key, value, key, value. Dictionary order does not matter here,
		// because the reader only adds the entries.
		writer.Write(this.EncounterResults.Count);
		foreach (KeyValuePair<GameEntityGUID, EncounterResult> encounterResult in this.EncounterResults)
		{
			writer.Write(encounterResult.Key);
			writer.Write((int)encounterResult.Value);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EncounterGUID = reader.ReadUInt64();
		// A new dictionary is needed because OrderMessage builds orders with
		// GetUninitializedObject, so the one made by the constructor does not exist when Unpack
		// runs. A zero or negative count leaves the dictionary empty.
		this.EncounterResults = new Dictionary<GameEntityGUID, EncounterResult>();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			this.EncounterResults.Add(reader.ReadUInt64(), (EncounterResult)reader.ReadInt32());
		}
	}
}
