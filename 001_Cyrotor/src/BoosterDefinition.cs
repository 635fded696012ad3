/*
 * Describes a booster read from XML: its flags, effects, descriptor references, target and
 * duration. Target path and duration are stored parsed and turned back into text for
 * serialization. GetDuration later resolves the stored duration, either as a fixed number or as a
 * property read from a simulation context.
 */
using Cyrotor;
using Cyrotor.Unity.Simulation;
using System;
using System.Xml.Serialization;

public class BoosterDefinition : ConstructibleElement
{
	public enum TargetType
	{
		Empire,
		City,
		Hero
	}

	public enum Type
	{
		Instant,
		DelayingTime,
		ResettingTime
	}

	public static readonly string ReadOnlyCategory = "Booster";

	/// <summary>
	/// Holds whatever SimulationHelpers.Evaluate produced for the Duration attribute, or the boxed
	/// int 10 from the constructor; GetDuration decides how to read it.
	/// </summary>
	private object precomputedDuration;

	[XmlAttribute]
	public bool AutoActivation
	{
		get;
		set;
	}

	[XmlAttribute]
	public bool AutoBuyOut
	{
		get;
		set;
	}

	[XmlAttribute]
	public bool Unsalable
	{
		get;
		set;
	}

	[XmlAttribute]
	public bool NotifyUnused
	{
		get;
		set;
	}

	[XmlElement(Type = typeof(ParentSimulationDescriptorReference), ElementName = "ParentSimulationDescriptorReference")]
	public ParentSimulationDescriptorReference[] DeportedSimulationDescriptors
	{
		get;
		set;
	}

	[XmlElement(Type = typeof(BoosterEffect), ElementName = "Effect")]
	public BoosterEffect[] Effects
	{
		get;
		set;
	}

	[XmlAttribute]
	public Type BoosterType
	{
		get;
		set;
	}

	[XmlAttribute("TargetType")]
	public TargetType Target
	{
		get;
		set;
	}

	[XmlIgnore]
	public SimulationPath TargetPath
	{
		get;
		set;
	}

	[XmlAttribute]
	public string RewardType
	{
		get;
		set;
	}

	/// <summary>
	/// Converts between the XML text form and TargetPath, so every read or write of the attribute
	/// goes through a SimulationPath.
	/// </summary>
	[XmlAttribute("TargetPath")]
	public string XmlSerializableTargetPath
	{
		get
		{
			return TargetPath.ToString();
		}
		set
		{
			TargetPath = new SimulationPath(value);
		}
	}

	[XmlAttribute("Duration")]
	public string XmlSerializableDuration
	{
		get
		{
			return precomputedDuration.ToString();
		}
		set
		{
			// The duration text is evaluated once on load rather than on each GetDuration call.
			precomputedDuration = SimulationHelpers.Evaluate(value);
		}
	}

	/// <summary>
	/// Defaults used when the XML leaves an attribute out: a ten-unit duration, delaying-time type,
	/// auto activation on, buy-out off, sellable, unused notification on.
	/// </summary>
	public BoosterDefinition()
	{
		precomputedDuration = 10;
		Category = ReadOnlyCategory;
		TooltipClass = ReadOnlyCategory;
		BoosterType = Type.DelayingTime;
		AutoActivation = true;
		AutoBuyOut = false;
		Unsalable = false;
		NotifyUnused = true;
	}

	/// <summary>
	/// A float is returned as is, and a StaticString is looked up as a property on context. Any
	/// other value gives 10f, which includes the constructor's boxed int 10 because an int is not a
	/// float.
	/// </summary>
	public float GetDuration(SimulationObject context)
	{
		if (precomputedDuration is float)
		{
			return (float)precomputedDuration;
		}
		if (precomputedDuration is StaticString)
		{
			return context.GetPropertyValue(precomputedDuration as StaticString);
		}
		return 10f;
	}
}
