/*
 * Holds a value a unit's property took in a battle, keyed by unit GUID and property name, and
 * moves it through a binary stream.
 */
using System.IO;
using Cyrotor;

/// <summary>
/// Reports the value that a property of a unit took in a battle.
/// </summary>
public class UnitPropertyUpdateInstruction : IUnitReportInstruction, IReportInstruction
{
	public UnitPropertyUpdateInstruction(GameEntityGUID unitGUID, StaticString propertyName, float value)
	{
		this.UnitGUID = unitGUID;
		this.PropertyName = propertyName;
		this.Value = value;
	}

	public GameEntityGUID UnitGUID { get; private set; }

	public StaticString PropertyName { get; private set; }

	public float Value { get; private set; }

	public void Pack(BinaryWriter writer)
	{
		writer.Write(this.UnitGUID);
		writer.Write(this.PropertyName);
		writer.Write(this.Value);
	}

	/// <summary>
	/// Reads GUID, name, then value, the order Pack writes them; change both methods together or
	/// the stream is misread.
	/// </summary>
	public void Unpack(BinaryReader reader)
	{
		this.UnitGUID = reader.ReadUInt64();
		this.PropertyName = reader.ReadString();
		this.Value = reader.ReadSingle();
	}
}
