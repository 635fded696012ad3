/*
 * Works out a kaiju taming cost from one of several era-specific definitions. UpdateActiveCost
 * picks the active definition by era number. GetValue then runs that definition's expression text
 * through the simulation interpreter and turns the result into a float. The active definition is
 * also what ResourceName reports. Serialize and Deserialize write and read the active definition,
 * then the whole list, then the two instant flags, and their order must stay in step.
 */
using Cyrotor;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

public class KaijuTameCost : Cyrotor.IO.IBinarySerializable, IConstructionCost
{
	/// <summary>
	/// One candidate cost: expression text, a comma-separated list of the eras it applies to, a
	/// luxury tier and the resource it is paid in. The binary form writes four strings in a fixed
	/// order.
	/// </summary>
	public class CostDefinition : Cyrotor.IO.IBinarySerializable
	{
		[XmlText]
		public string InterpreterValue { get; private set; }

		[XmlAttribute("EraNumber")]
		public string EraNumber { get; private set; }
		
		[XmlAttribute("LuxuryTier")]
		public string LuxuryTier { get; private set; }

		/// <summary>
		/// Not read from XML, so after XML loading it stays empty until SetResourceName or
		/// Deserialize sets it.
		/// </summary>
		[XmlIgnore]
		public Cyrotor.StaticString ResourceName { get; private set; }

		public CostDefinition()
		{
			this.InterpreterValue = string.Empty;
			this.EraNumber = string.Empty;
			this.LuxuryTier = string.Empty;
			this.ResourceName = new StaticString(string.Empty);
		}

		public void SetResourceName(StaticString resourceName)
		{
			this.ResourceName = resourceName;
		}

		public void Deserialize(BinaryReader reader)
		{
			this.InterpreterValue = reader.ReadString();
			this.EraNumber = reader.ReadString();
			this.LuxuryTier = reader.ReadString();
			this.ResourceName = new StaticString(reader.ReadString());
		}

		public void Serialize(BinaryWriter writer)
		{
			writer.Write(this.InterpreterValue);
			writer.Write(this.EraNumber);
			writer.Write(this.LuxuryTier);
			writer.Write(this.ResourceName.ToString());
		}
	}

	/// <summary>
	/// Null until UpdateActiveCost finds a matching era or Deserialize runs; while null, GetValue
	/// returns 0 and ResourceName is empty.
	/// </summary>
	private CostDefinition activeCost;

	[XmlElement(Type = typeof(CostDefinition), ElementName = "CostDefinition")]
	public CostDefinition[] CostDefinitions
	{
		get;
		private set;
	}

	[XmlAttribute("Instant")]
	public bool Instant
	{
		get;
		private set;
	}

	[XmlAttribute("InstantOnCompletion")]
	public bool InstantOnCompletion
	{
		get;
		private set;
	}

	[XmlIgnore]
	public Cyrotor.StaticString ResourceName
	{
		get
		{
			if (this.activeCost != default(CostDefinition))
			{
				return this.activeCost.ResourceName;
			}
			return StaticString.Empty;
		}
	}

	public KaijuTameCost()
	{
		this.activeCost = default;
		this.CostDefinitions = new CostDefinition[0];
		this.Instant = true;
		this.InstantOnCompletion = true;
	}

	public KaijuTameCost(CostDefinition[] costDefinitions, CostDefinition activeCost, bool instant, bool instantOnCompletition)
	{
		this.activeCost = activeCost;
		this.CostDefinitions = costDefinitions;
		this.Instant = instant;
		this.InstantOnCompletion = instantOnCompletition;
	}

	/// <summary>
	/// The clone gets the same array and the same active definition instance, so changes made
	/// through one object's definitions are visible in the other.
	/// </summary>
	public IConstructionCost Clone()
	{
		return new KaijuTameCost(this.CostDefinitions, this.activeCost, this.Instant, this.InstantOnCompletion);
	}

	public float GetValue()
	{
		// Wraps an empty-named SimulationObject in an interpreter context, so the expression is
		// evaluated with no real simulation data behind it.
		return this.GetValue(new Cyrotor.Unity.Simulation.SimulationObject(StaticString.Empty));
	}

	public float GetValue(Cyrotor.Unity.Simulation.SimulationObject simulationObject)
	{
		return this.GetValue(new Cyrotor.Unity.Simulation.Advanced.InterpreterContext(simulationObject));
	}

	public float GetValue(Cyrotor.Unity.Simulation.Advanced.InterpreterContext context)
	{
		if (this.activeCost == default(CostDefinition))
		{
			return 0f;
		}

		// The infix expression text is turned into tokens and then executed against the context;
		// each call parses the text again.
		object[] tokens = Cyrotor.Unity.Simulation.Advanced.Interpreter.InfixTransform(activeCost.InterpreterValue);
		object interpretedResult = Cyrotor.Unity.Simulation.Advanced.Interpreter.Execute(tokens, context);
		if (interpretedResult == null)
		{
			Cyrotor.Diagnostics.LogError("Interpreted result is not valid.");
			return 0f;
		}

		// A string result is parsed with the invariant culture and loose number styles, so
		// "1,250.5" gives 1250.5 and "(3)" gives -3; text that cannot be parsed is logged and
		// falls through to 0.
		if (interpretedResult is string)
		{
			float parsedValue = 0.0f;
			if (float.TryParse(interpretedResult as string, NumberStyles.AllowExponent | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowParentheses | NumberStyles.AllowCurrencySymbol, CultureInfo.InvariantCulture, out parsedValue))
			{
				return parsedValue;
			}
			Cyrotor.Diagnostics.LogError("Error trying to parse result to float value.");
		}
		else if (interpretedResult is float)
		{
			return (float)interpretedResult;
		}
		else
		{
			// A result of any other type, such as a boxed int or double, is not converted; it is
			// logged and gives 0.
			Cyrotor.Diagnostics.LogError("Interpreted result is not valid.");
		}

		return 0f;
	}

	public void Deserialize(BinaryReader reader)
	{
		// The active definition is read into a new instance, so after loading it is no longer the
		// same object as any entry in CostDefinitions.
		this.activeCost = new CostDefinition();
		this.activeCost.Deserialize(reader);

		// The count is stored as a 16-bit value, matching the short cast in Serialize.
		this.CostDefinitions = new CostDefinition[(int)reader.ReadInt16()];
		for (int i = 0; i < this.CostDefinitions.Length; i++)
		{
			this.CostDefinitions[i] = new CostDefinition();
			this.CostDefinitions[i].Deserialize(reader);
		}

		this.Instant = reader.ReadBoolean();
		this.InstantOnCompletion = reader.ReadBoolean();
	}

	public void Serialize(BinaryWriter writer)
	{
		// activeCost may be null here after a failed era match; an empty entry is written in that state.
		(this.activeCost ?? new CostDefinition()).Serialize(writer);

		writer.Write((short)this.CostDefinitions.Length);
		for (int i = 0; i < this.CostDefinitions.Length; i++)
		{
			this.CostDefinitions[i].Serialize(writer);
		}
		writer.Write(this.Instant);
		writer.Write(this.InstantOnCompletion);
	}

	/// <summary>
	/// Scans definitions in array order, and the first one whose era list contains eraNumber wins.
	/// With EraNumber "1,3" and eraNumber 3, "1" fails the comparison, "3" matches, and that
	/// definition becomes active. Parts that are not integers are skipped.
	/// </summary>
	public void UpdateActiveCost(int eraNumber)
	{
		for (int i = 0; i < this.CostDefinitions.Length; i++)
		{
			CostDefinition costDefinition = this.CostDefinitions[i];
			string[] eras = costDefinition.EraNumber.Split(new char[]
			{
				','
			});
			for (int j = 0; j < eras.Length; j++)
			{
				int era = 0;
				if (int.TryParse(eras[j], out era) && era == eraNumber)
				{
					this.activeCost = costDefinition;
					return;
				}
			}
		}
		// No definition lists this era, so the active cost is cleared, GetValue gives 0 and
		// ResourceName is empty.
		this.activeCost = default(CostDefinition);
	}
}
