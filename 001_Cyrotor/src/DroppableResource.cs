/*
 * A weighted reward of a quantity of one named resource, which allocation adds to the empire's
 * treasury. ResourceName is a StaticString, so XML serialization goes through a string attribute
 * that converts both ways. Two resource drops are equal when they name the same resource, whatever
 * their quantities. ReadXml/WriteXml and Serialize/Deserialize both carry the name and then the
 * quantity, in that order.
 */
using System.IO;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Xml;

/// <summary>
/// A quantity of a resource given as a reward: it goes to the stock of the empire that gets it.
/// </summary>
public class DroppableResource : IDroppable, IDroppableWithQuantity, IDroppableWithRewardAllocation
{
	public DroppableResource()
	{
		// A weight of 1 gives it the same chance as any other droppable of weight 1 in a
		// droplist's roll.
		this.Weight = 1;
	}

	public DroppableResource(StaticString resourceName, int quantity) : this()
	{
		this.ResourceName = resourceName;
		this.Quantity = quantity;
	}

	/// <summary>
	/// The serializer skips this StaticString and uses the string property below.
	/// </summary>
	[XmlIgnore]
	public StaticString ResourceName { get; set; }

	[XmlAttribute("ResourceName")]
	public string XmlSerializableResourceName
	{
		get
		{
			return this.ResourceName;
		}
		set
		{
			this.ResourceName = value;
		}
	}

	[XmlAttribute]
	public int Quantity { get; set; }

	/// <summary>
	/// Gets or sets how likely a droplist gives it, against the others' weights.
	/// </summary>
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
			return this.ResourceName;
		}
	}

	public bool Equals(IDroppable other)
	{
		DroppableResource droppableResource = other as DroppableResource;
		// Quantity and Weight are not compared: 10 and 50 of the same resource are equal.
		return droppableResource != null && droppableResource.ResourceName == this.ResourceName;
	}

	public string ToGuiString()
	{
		// A Quantity of 30 shows as "30 " followed by the resource name.
		return this.Quantity + " " + this.GUISymbol;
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

	public void AllocateRewardTo(Empire empire, params object[] parameters)
	{
		// The parameters are not read; the quantity goes straight into the treasury agency of the
		// given empire.
		empire.GetAgency<DepartmentOfTheTreasury>().AddResource(this.ResourceName, this.Quantity);
	}

	public void ReadXml(XmlReader reader)
	{
		this.ResourceName = reader.GetAttribute("ResourceName");
		this.Quantity = reader.GetAttribute<int>("Quantity");
		// The attributes are read before ReadStartElement moves the reader past the element.
		reader.ReadStartElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString("ResourceName", this.ResourceName);
		writer.WriteAttributeString<int>("Quantity", this.Quantity);
	}

	public void Serialize(BinaryWriter writer)
	{
		// The name is written before the quantity; Deserialize reads them back in this same order.
		writer.Write(this.ResourceName);
		writer.Write(this.Quantity);
	}

	public void Deserialize(BinaryReader reader)
	{
		this.ResourceName = reader.ReadString();
		this.Quantity = reader.ReadInt32();
	}
}
