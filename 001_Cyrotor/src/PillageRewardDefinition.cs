/*
 * Loaded as a datatable element from XML. Name and the comma-separated PointOfInterestTags are
 * read as attribute strings and converted to StaticString and Tags. Rewards collects Resource,
 * Droplist and GarrisonHeal child elements, each mapped to its PillageReward subclass.
 */
using System;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

public class PillageRewardDefinition : IDatatableElement
{
	[XmlAttribute("Name")]
	public string XmlSerializableName
	{
		get
		{
			return this.Name;
		}
		set
		{
			this.Name = value;
		}
	}

	[XmlIgnore]
	public StaticString Name { get; set; }

	[XmlAttribute("PointOfInterestTags")]
	public string XmlSerializablePointOfInterestTags
	{
		get
		{
			return this.PointOfInterestTags.ToString(",");
		}
		set
		{
			// Setting the attribute replaces the tags with a new set rather than adding to the old
			// one.
			this.PointOfInterestTags = new Tags();
			this.PointOfInterestTags.Parse(value, ',');
		}
	}

	[XmlIgnore]
	public Tags PointOfInterestTags { get; set; }

	[XmlElement(ElementName = "Resource", Type = typeof(PillageReward_Resource))]
	[XmlElement(ElementName = "Droplist", Type = typeof(PillageReward_Droplist))]
	[XmlElement(ElementName = "GarrisonHeal", Type = typeof(PillageReward_GarrisonHeal))]
	public PillageReward[] Rewards { get; set; }

	public PillageRewardDefinition()
		: base()
	{ }
}
