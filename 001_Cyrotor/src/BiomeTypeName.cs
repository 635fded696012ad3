/*
 * Holds a biome's numeric type and its name, read from a binary stream as one byte and then one
 * string.
 */
using System;
using System.IO;
using Cyrotor;
using Cyrotor.IO;

public class BiomeTypeName : IBinarySerializable
{
    public BiomeTypeName()
    {
        // -1 cannot come from ReadByte, which yields 0 to 255, so it shows that Deserialize has
        // not yet run.
        this.TypeValue = -1;
        this.Value = string.Empty;
    }

    public int TypeValue { get; private set; }

    public StaticString Value { get; private set; }

    void IBinarySerializable.Deserialize(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }

        this.TypeValue = reader.ReadByte();
        this.Value = reader.ReadString();
    }

    void IBinarySerializable.Serialize(BinaryWriter writer)
    {
        throw new NotSupportedException();
    }
}
