/*
 * Wraps a CustomConstructionCost for unlocking a kaiju. Value and instant flags come straight from
 * the wrapped cost. The resource name can be set explicitly, and when it is not, it can fall back
 * to the wrapped cost's resource. Binary serialization writes the wrapped cost first, then luxury
 * tier, resolved resource name and the fallback flag.
 */
using Cyrotor;
using Cyrotor.Unity.Simulation;
using System.IO;
using System.Xml.Serialization;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Xml.Serialization;

public class KaijuUnlockCost : Cyrotor.IO.IBinarySerializable, IConstructionCost
{
	/// <summary>
	/// Explicit resource name. It takes priority over the wrapped cost's resource when it is not
	/// empty.
	/// </summary>
	private Cyrotor.StaticString resourceName;

	[XmlElement("CostFormula")]
	public CustomConstructionCost CustomCost
	{
		get;
		private set;
	}

	[XmlAttribute("DefaultResourceFallback")]
	public bool DefaultResourceFallback
	{
		get;
		private set;
	}

	[XmlIgnore]
	public bool Instant
	{
		get
		{
			return this.CustomCost.Instant;
		}
	}

	[XmlIgnore]
	public bool InstantOnCompletion
	{
		get
		{
			return this.CustomCost.InstantOnCompletion;
		}
	}

	[XmlAttribute("LuxuryTier")]
	public string LuxuryTier
	{
		get; private set;
	}

	[XmlIgnore]
	public Cyrotor.StaticString ResourceName
	{
		// Resolves in order: explicit name, then the wrapped cost's resource if fallback is on,
		// else empty. IsValid is false only in that last case.
		get
		{
			if (!string.IsNullOrEmpty(this.resourceName))
			{
				return this.resourceName;
			}
			if (this.DefaultResourceFallback)
			{
				return this.CustomCost.ResourceName;
			}
			return (StaticString)string.Empty;
		}
		private set
		{
			this.resourceName = value;
		}
	}

	/// <summary>
	/// CustomCost stays null here until XML loading or Deserialize sets it, and every value and
	/// flag member reads it.
	/// </summary>
	public KaijuUnlockCost()
	{
		this.DefaultResourceFallback = true;
	}

	public KaijuUnlockCost(CustomConstructionCost customCost, Cyrotor.StaticString resourceName, bool defaultResourceFallback)
	{
		this.CustomCost = customCost;
		this.resourceName = resourceName;
		this.DefaultResourceFallback = defaultResourceFallback;
	}

	public IConstructionCost Clone()
	{
		// The wrapped cost is cloned through its own Clone and cast back with as, while the
		// explicit name and flag are carried over.
		return new KaijuUnlockCost(this.CustomCost.Clone() as CustomConstructionCost, this.resourceName, this.DefaultResourceFallback);
	}

	public float GetValue()
	{
		return this.CustomCost.GetValue();
	}

	public float GetValue(SimulationObject context)
	{
		return this.CustomCost.GetValue(context);
	}

	public float GetValue(InterpreterContext context)
	{
		return this.CustomCost.GetValue(context);
	}

	public bool IsValid()
	{
		return !string.IsNullOrEmpty(this.ResourceName);
	}

	public void Deserialize(BinaryReader reader)
	{
		this.CustomCost = new CustomConstructionCost();
		this.CustomCost.Deserialize(reader);
		this.LuxuryTier = reader.ReadString();
		this.ResourceName = reader.ReadString();
		this.DefaultResourceFallback = reader.ReadBoolean();
	}

	public void Serialize(BinaryWriter writer)
	{
		this.CustomCost.Serialize(writer);
		writer.Write(this.LuxuryTier ?? string.Empty);
		// This writes the resolved name, so a name taken from the fallback is read back by
		// Deserialize as an explicit name.
		writer.Write(this.ResourceName.ToString());
		writer.Write(this.DefaultResourceFallback);
	}

	public void SetResourceName(StaticString resourceName)
	{
		this.resourceName = resourceName;
	}
}
