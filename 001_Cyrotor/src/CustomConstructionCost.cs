/*
 * Holds a construction cost whose resource name, instant flags and formula text are read from XML
 * attributes and text. The formula is run by the interpreter on a context built from the paying
 * object, or from none. The same four fields are written to and read from a binary stream in a
 * fixed order.
 */
using System.IO;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

/// <summary>
/// A cost whose amount is a formula, worked out on the object that pays it.
/// </summary>
public class CustomConstructionCost : IConstructionCost
{
	[XmlAttribute("ResourceName")]
	public string XmlSerializableResourceName { get; set; }

	[XmlAttribute]
	public bool Instant { get; set; }

	[XmlAttribute]
	public bool InstantOnCompletion { get; set; }

	[XmlText]
	public string Formula { get; set; }

	[XmlIgnore]
	public StaticString ResourceName
	{
		get
		{
			return this.XmlSerializableResourceName;
		}
	}

	public IConstructionCost Clone()
	{
		return (IConstructionCost)this.MemberwiseClone();
	}

	public float GetValue()
	{
		return this.GetValue(new InterpreterContext(null));
	}

	public float GetValue(SimulationObject context)
	{
		return this.GetValue(new InterpreterContext(context));
	}

	public float GetValue(InterpreterContext context)
	{
		// A missing formula is run as "0"; any result that is not a boxed float counts as 0.
		object result = Interpreter.Execute(Interpreter.InfixTransform(this.Formula ?? "0"), context);
		return (result is float) ? (float)result : 0f;
	}

	public void Serialize(BinaryWriter writer)
	{
		// Null strings are written as empty strings, so they come back empty, not null, after
		// Deserialize.
		writer.Write(this.XmlSerializableResourceName ?? string.Empty);
		writer.Write(this.Instant);
		writer.Write(this.InstantOnCompletion);
		writer.Write(this.Formula ?? string.Empty);
	}

	public void Deserialize(BinaryReader reader)
	{
		// Reads the fields in exactly the order Serialize writes them.
		this.XmlSerializableResourceName = reader.ReadString();
		this.Instant = reader.ReadBoolean();
		this.InstantOnCompletion = reader.ReadBoolean();
		this.Formula = reader.ReadString();
	}
}
