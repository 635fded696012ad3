/*
 * Music counterpart of the ambiance definition carrying only season prerequisites: a StaticString
 * array for code and a string array marked as repeated XML elements, converted element by element
 * in both directions with null kept as null.
 */
using System;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Xml.Serialization;

[XmlRoot("LayeredAmbianceMusic")]
[XmlType("LayeredAmbianceMusic")]
public class LayeredAmbianceMusicDefinition : LayeredMusicDefinition
{
	[XmlIgnore]
	public StaticString[] SeasonPrerequisites { get; private set; }

	[XmlElement("SeasonPrerequisite")]
	public string[] XmlSerializableSeasonPrerequisites
	{
		get
		{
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
			this.SeasonPrerequisites = Array.ConvertAll<string, StaticString>(value, (string element) => new StaticString(element));
		}
	}
}
