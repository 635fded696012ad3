/*
 * Turns a pillage into a droppable reward built from the pillaging army and an interpreter
 * context. The droplist variant looks up a named droplist. The garrison-heal and resource variants
 * hold an expression read from XML text, tokenized once when it is set, and evaluated against the
 * context on every ComputeReward call.
 */
using Cyrotor;
using Cyrotor.Unity.Simulation.Advanced;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

public abstract class PillageReward
{
	public abstract IDroppable ComputeReward(Army army, InterpreterContext context);
}

public class PillageReward_Droplist : PillageReward
{
	[XmlAttribute]
	public string DroplistName { get; set; }

	public PillageReward_Droplist()
		: base()
	{
	}

	/// <summary>
	/// Returns null when the droplist database is missing or has no entry named DroplistName.
	/// Otherwise the reward is drawn for the army's empire.
	/// </summary>
	public override IDroppable ComputeReward(Army army, InterpreterContext context)
	{
		var droplistDatabase = Cyrotor.Unity.Framework.Databases.GetDatabase<Droplist>(false);

		if (droplistDatabase == null)
			return null;

		Droplist droplist;
		if (droplistDatabase.TryGetValue(this.DroplistName, out droplist))
		{
			return Droplist.GetReward(army.Empire, droplist);
		}

		return null;
	}
}

public class PillageReward_GarrisonHeal : PillageReward
{
	private object[] interpreterTokens;
	private string initialValue = string.Empty;

	[XmlText]
	public string XmlSerializableInterperterValue
	{
		get { return this.initialValue; }
		// Tokenizing here means the expression is parsed once at load, not on every reward.
		set
		{
			this.initialValue = value;
			this.interpreterTokens = Interpreter.InfixTransform(value);
		}
	}

	public PillageReward_GarrisonHeal()
		: base()
	{ }

	public override IDroppable ComputeReward(Army army, InterpreterContext context)
	{
		return new DroppableGarrisonHeal(this.GetValue(context));
	}

	/// <summary>
	/// Throws on a null context. A string result is parsed with the invariant culture, so "2.5"
	/// becomes 2.5f. Any other result that is not a float, including null, is logged with the
	/// source expression and yields 0f.
	/// </summary>
	private float GetValue(InterpreterContext context)
	{
		if (context == null)
		{
			throw new System.ArgumentNullException("context");
		}

		object value = Interpreter.Execute(this.interpreterTokens, context);

		float parsedValue;
		if (value is string
		    && float.TryParse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
			value = parsedValue;

		if (value == null
		    || !(value is float))
		{
			Diagnostics.LogWarning("The interpreter has returned an invalid value ({1}), initial value was ({0}).",
			                       new[] { this.initialValue, value != null ? value.ToString() : "null" });
			return 0f;
		}

		return (float)value;
	}
}

public class PillageReward_Resource : PillageReward
{
	private object[] interpreterTokens;
	private string initialValue = string.Empty;

	[XmlIgnore]
	public StaticString ResourceName
	{ get; set; }

	[XmlText]
	public string XmlSerializableInterperterValue
	{
		get { return this.initialValue; }
		set
		{
			this.initialValue = value;
			this.interpreterTokens = Interpreter.InfixTransform(value);
		}
	}

	/// <summary>
	/// Lets the XML attribute text round-trip through the StaticString ResourceName.
	/// </summary>
	[XmlAttribute("ResourceName")]
	public string XmlSerializableResourceName
	{
		get { return this.ResourceName; }
		set { this.ResourceName = value; }
	}

	public PillageReward_Resource()
		: base()
	{ }

	/// <summary>
	/// The amount is truncated toward zero: 7.9 gives 7 and -2.5 gives -2.
	/// </summary>
	public override IDroppable ComputeReward(Army army, InterpreterContext context)
	{
		return new DroppableResource(this.ResourceName, (int)this.GetValue(context));
	}

	private float GetValue(InterpreterContext context)
	{
		if (context == null)
		{
			throw new System.ArgumentNullException("context");
		}

		object value = Interpreter.Execute(this.interpreterTokens, context);

		float parsedValue;
		if (value is string
		    && float.TryParse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
			value = parsedValue;

		if (value == null
		    || !(value is float))
		{
			Diagnostics.LogWarning("The interpreter has returned an invalid value ({1}), initial value was ({0}).",
			                       new[] { this.initialValue, value != null ? value.ToString() : "null" });
			return 0f;
		}

		return (float)value;
	}
}
