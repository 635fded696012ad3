/*
 * Carries one battle round from the server as an order. The server adds unit report instructions
 * through ReportInstruction in the order they happen. Pack writes the encounter GUID, the
 * instruction count, then each instruction, and Unpack reads them back in that same order, so the
 * list keeps its sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Cyrotor;

/// <summary>
/// A round of an encounter's battle: the server fights it and reports, in the order it
/// happened, what each unit did and underwent.
/// </summary>
public class OrderEncounterRoundUpdate : Order, IInstructionContainer
{
	public static StaticString AuthenticationPath = "GameServer/OrderEncounterRoundUpdate";

	public OrderEncounterRoundUpdate(GameEntityGUID encounterGUID) : base(-1)
	{
		this.EncounterGUID = encounterGUID;
		this.ReportInstructions = new List<IUnitReportInstruction>();
	}

	[Order.Flow(Order.Control.Server)]
	public GameEntityGUID EncounterGUID { get; private set; }

	[Order.Flow(Order.Control.Server)]
	public List<IUnitReportInstruction> ReportInstructions { get; private set; }

	public override StaticString Path
	{
		get
		{
			return OrderEncounterRoundUpdate.AuthenticationPath;
		}
	}

	public void ReportInstruction(IUnitReportInstruction instruction)
	{
		this.ReportInstructions.Add(instruction);
	}

	/// <summary>
	/// Each instruction goes with its type, then its fields.
	/// </summary>
	public override void Pack(BinaryWriter writer)
	{
		base.Pack(writer);
		writer.Write(this.EncounterGUID);
		writer.Write(this.ReportInstructions.Count);
		foreach (IUnitReportInstruction instruction in this.ReportInstructions)
		{
			// The list holds only the interface, so the concrete type's name is what lets Unpack
			// rebuild each instruction.
			writer.Write(instruction.GetType().AssemblyQualifiedName);
			((IReportInstruction)instruction).Pack(writer);
		}
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		this.EncounterGUID = reader.ReadUInt64();
		// OrderMessage builds orders without running their constructors, so without this line
		// ReportInstructions would be null here.
		this.ReportInstructions = new List<IUnitReportInstruction>();
		// A count of zero or less leaves the list empty.
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			// GetType with true throws when the name does not resolve, so an unknown instruction
			// type fails the whole unpack.
			IReportInstruction instruction = (IReportInstruction)RuntimeHelpers.GetUninitializedObject(Type.GetType(reader.ReadString(), true));
			instruction.Unpack(reader);
			this.ReportInstructions.Add((IUnitReportInstruction)instruction);
		}
	}
}
