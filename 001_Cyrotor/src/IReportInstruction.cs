/*
 * Declares packing and unpacking of a report instruction through BinaryWriter and BinaryReader.
 */
using System.IO;

public interface IReportInstruction
{
	void Pack(BinaryWriter writer);

	void Unpack(BinaryReader reader);
}
