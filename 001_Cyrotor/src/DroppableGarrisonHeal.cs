/*
 * A reward that adds a fixed amount of health to each unit of the garrison it is given to, never
 * taking a unit above its maximum health. A droplist picks it by its weight, which is 1 unless
 * set. Every garrison heal equals every other, whatever its value. Only Value goes through the XML
 * and binary reading and writing; the binary writer and reader must keep the same single float.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Xml;

/// <summary>
/// Health given as a reward to the units of the garrison that earned it, up to their maximum.
/// </summary>
public class DroppableGarrisonHeal : IDroppable, IDroppableWithRewardAllocation
{
	public DroppableGarrisonHeal()
	{
		// A weight of 1 gives it the same chance as any other droppable of weight 1 in a
		// droplist's roll.
		this.Weight = 1;
	}

	public DroppableGarrisonHeal(float value) : this()
	{
		this.Value = value;
	}

	[XmlAttribute]
	public float Value { get; set; }

	[XmlAttribute]
	public int Weight { get; set; }

	public bool CanHaveDuplicate
	{
		get
		{
			return true;
		}
	}

	public string GUISymbol
	{
		get
		{
			return SimulationProperties.Health;
		}
	}

	public bool Equals(IDroppable other)
	{
		// Value is not compared, so a heal of 10 and a heal of 50 count as the same droppable.
		return other is DroppableGarrisonHeal;
	}

	public string ToGuiString()
	{
		// A Value of 25 gives "25 " followed by the health symbol.
		return this.Value + " " + this.GUISymbol;
	}

	public void ComputeDroppableTooltipContent(AgeTooltip tooltip, Empire empire)
	{
		string tooltipClass;
		string tooltipContent;
		object clientData;
		this.ComputeDroppableTooltipContent(empire, out tooltipClass, out tooltipContent, out clientData);
		tooltip.Class = tooltipClass;
		tooltip.Content = tooltipContent;
		tooltip.ClientData = clientData;
	}

	public void ComputeDroppableTooltipContent(Empire empire, out string tooltipClass, out string tooltipContent, out object clientData)
	{
		tooltipClass = "Simple";
		tooltipContent = this.ToGuiString();
		clientData = this;
	}

	/// <summary>
	/// The garrison is the first parameter.
	/// </summary>
	public void AllocateRewardTo(Empire empire, params object[] parameters)
	{
		// The garrison can be anywhere among the parameters, since the first IGarrison found is
		// used; with none, no unit is healed.
		IGarrison garrison = parameters.OfType<IGarrison>().FirstOrDefault();
		if (garrison == null)
		{
			return;
		}
		foreach (Unit unit in garrison.Units)
		{
			float health = unit.GetPropertyBaseValue(SimulationProperties.Health) + this.Value;
			// Base health 40 with Value 25 and maximum 50 gives min(65, 50) = 50. A base health
			// already above the maximum is brought down to it.
			unit.SetPropertyBaseValue(SimulationProperties.Health, System.Math.Min(health, unit.GetPropertyValue(SimulationProperties.MaximumHealth)));
			unit.Refresh(false);
		}
	}

	public void ReadXml(XmlReader reader)
	{
		this.Value = reader.GetAttribute<float>("Value");
		// The attribute is read before ReadStartElement moves the reader past the element.
		reader.ReadStartElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<float>("Value", this.Value);
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(this.Value);
	}

	public void Deserialize(BinaryReader reader)
	{
		this.Value = reader.ReadSingle();
	}
}
