using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Xml;

/// <summary>
/// A unit body, from the unit body database: its equipment slots, its stances with the slots
/// each one shows, the battle action that its units use; a unit of this body holds the
/// descriptors that it references.
/// </summary>
public class UnitBodyDefinition : ConstructibleElement, IBattleActionProvider
{
	public UnitBodyDefinition()
	{
		this.UnitEquipmentSet = new UnitEquipmentSet();
		this.UnitBodyStances = new UnitBodyStance[0];
	}

	[XmlElement]
	public UnitEquipmentSet UnitEquipmentSet { get; set; }

	[XmlElement("UnitBodyStance")]
	public UnitBodyStance[] UnitBodyStances { get; set; }

	[XmlElement]
	public XmlNamedReference BattleActionName { get; set; }

	/// <summary>
	/// Gets or sets the tags, written as one space-separated list.
	/// </summary>
	[XmlAttribute("Tags")]
	public string XmlSerializableTags
	{
		get
		{
			return this.Tags.ToString();
		}
		set
		{
			this.Tags = Tags.Parse(value);
		}
	}

	[XmlIgnore]
	public Tags Tags { get; private set; } = new Tags();

	/// <summary>
	/// A way the body stands, with the slots whose items it shows.
	/// </summary>
	public class UnitBodyStance
	{
		public UnitBodyStance()
		{
			this.Attachments = new Attachment[0];
		}

		[XmlElement("Attachment")]
		public Attachment[] Attachments { get; set; }
	}

	/// <summary>
	/// A slot that a stance shows.
	/// </summary>
	public class Attachment
	{
		[XmlAttribute]
		public string Slot { get; set; }
	}
}
