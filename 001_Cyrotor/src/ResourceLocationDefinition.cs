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

	[XmlAttribute("NetResourcePropertyName")]
	public string XmlSerializableNetResourcePropertyName { get; set; }

	[XmlIgnore]
	public SimulationPath LocationPath { get; private set; }

	/// <summary>
	/// Gets the property that holds the resource's net income per turn.
	/// </summary>
	[XmlIgnore]
	public StaticString NetResourcePropertyName
	{
		get
		{
			return this.XmlSerializableNetResourcePropertyName;
		}
	}

	[XmlIgnore]
	public StaticString ResourceStockPropertyName
	{
		get
		{
			return this.XmlSerializableResourceStockPropertyName;
		}
	}
}
