using System;
using System.IO;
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
	/// Writes the slots: their count, then each slot's name and item.
	/// </summary>
	public void Serialize(BinaryWriter writer)
	{
		writer.Write(this.Slots.Length);
		foreach (Slot slot in this.Slots)
		{
			writer.Write(slot.XmlSerializableName ?? string.Empty);
			writer.Write(slot.XmlSerializableItemName ?? string.Empty);
		}
	}

	public void Deserialize(BinaryReader reader)
	{
		this.Slots = new Slot[reader.ReadInt32()];
		for (int index = 0; index < this.Slots.Length; index++)
		{
			this.Slots[index].XmlSerializableName = reader.ReadString();
			string itemName = reader.ReadString();
			this.Slots[index].XmlSerializableItemName = (itemName.Length == 0) ? null : itemName;
		}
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
