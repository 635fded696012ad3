/*
 * Ambiance definition read from XML that adds season prerequisites and statistic names to a
 * layered event definition. Each list is held as a StaticString array for code, while a paired
 * string-array property is the one marked as repeated XML elements. Reading the string side
 * converts the StaticString array element by element, and setting it builds a fresh StaticString
 * array the same way.
 */
using System;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Xml.Serialization;

[XmlRoot("LayeredAmbiance")]
[XmlType("LayeredAmbiance")]
public class LayeredAmbianceDefinition : LayeredEventDefinition
{
	[XmlIgnore]
	public StaticString[] SeasonPrerequisites { get; private set; }

	[XmlElement("SeasonPrerequisite")]
	public string[] XmlSerializableSeasonPrerequisites
	{
		get
		{
			// Null passes through as null in both directions rather than becoming an empty array.
			if (this.SeasonPrerequisites == null)
			{
				return null;
			}
			return Array.ConvertAll<StaticString, string>(this.SeasonPrerequisites, (StaticString element) => element.ToString());
		}
		private set
		{
			if (value == null)
			{
				this.SeasonPrerequisites = null;
				return;
			}
			// Each string becomes a new StaticString in order, so two elements yield a two-entry
			// array.
			this.SeasonPrerequisites = Array.ConvertAll<string, StaticString>(value, (string element) => new StaticString(element));
		}
	}

	[XmlIgnore]
	public StaticString[] StatisticNames { get; private set; }

	[XmlElement("StatisticName")]
	public string[] XmlSerializableStatisticNames
	{
		get
		{
			if (this.StatisticNames == null)
			{
				return null;
			}
			return Array.ConvertAll<StaticString, string>(this.StatisticNames, (StaticString element) => element.ToString());
		}
		private set
		{
			if (value == null)
			{
				this.StatisticNames = null;
				return;
			}
			this.StatisticNames = Array.ConvertAll<string, StaticString>(value, (string element) => new StaticString(element));
		}
	}
}
