using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// Where a resource's stock is kept: the objects a simulation path leads to from the empire, and
/// the property of their stock.
/// </summary>
public class ResourceLocationDefinition
{
	[XmlAttribute("LocationPath")]
	public string XmlSerializableLocationPath
	{
		get
		{
			return (this.LocationPath == null) ? null : this.LocationPath.Path;
		}
		set
		{
			this.LocationPath = new SimulationPath(value);
		}
	}

	[XmlAttribute("ResourceStockPropertyName")]
	public string XmlSerializableResourceStockPropertyName { get; set; }

	[XmlIgnore]
	public SimulationPath LocationPath { get; private set; }

	[XmlIgnore]
	public StaticString ResourceStockPropertyName
	{
		get
		{
			return this.XmlSerializableResourceStockPropertyName;
		}
	}
}
