using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A category of the market, read from the database: what its tradables are worth per unit of
/// value.
/// </summary>
public class TradableCategoryDefinition : IDatatableElement
{
	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlAttribute]
	public float PriceMultiplier { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}
}
