using System;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;

/// <summary>
/// The slots of a unit body and the item each one holds.
/// </summary>
public class UnitEquipmentSet : ICloneable
{
	public UnitEquipmentSet()
	{
		this.Slots = new Slot[0];
	}

	[XmlElement("Slot")]
	public Slot[] Slots { get; set; }

	public object Clone()
	{
		return new UnitEquipmentSet
		{
			Slots = this.Slots.ToArray()
		};
	}

	/// <summary>
	/// A slot, by name, with the item it holds, if any.
	/// </summary>
	public struct Slot
	{
		[XmlAttribute("Name")]
		public string XmlSerializableName { get; set; }

		[XmlAttribute("ItemName")]
		public string XmlSerializableItemName { get; set; }

		[XmlIgnore]
		public StaticString Name
		{
			get
			{
				return this.XmlSerializableName;
			}
			set
			{
				this.XmlSerializableName = value;
			}
		}

		[XmlIgnore]
		public StaticString ItemName
		{
			get
			{
				return this.XmlSerializableItemName;
			}
			set
			{
				this.XmlSerializableItemName = value;
			}
		}
	}
}
