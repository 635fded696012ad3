/*
 * Carries a unit's GUID and the tile it targeted in a battle round. Pack writes the GUID, row and
 * column, and Unpack reads them back in that order.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// Reports the tile that a unit targeted in a battle's round.
/// </summary>
public class UnitTargetUpdateInstruction : IUnitReportInstruction, IReportInstruction
{
	public UnitTargetUpdateInstruction(GameEntityGUID unitGUID, WorldPosition targetedPosition)
	{
		this.UnitGUID = unitGUID;
		this.TargetedPosition = targetedPosition;
	}

	public GameEntityGUID UnitGUID { get; private set; }

	public WorldPosition TargetedPosition { get; private set; }

	public void Pack(BinaryWriter writer)
	{
		writer.Write(this.UnitGUID);
		writer.Write(this.TargetedPosition.Row);
		writer.Write(this.TargetedPosition.Column);
	}

	public void Unpack(BinaryReader reader)
	{
		this.UnitGUID = reader.ReadUInt64();
		// C# evaluates arguments left to right, so the first short read becomes the row and the
		// second the column, matching Pack.
		this.TargetedPosition = new WorldPosition(reader.ReadInt16(), reader.ReadInt16());
	}
}
