using System;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Xml;

/// <summary>
/// A unit design, a constructible of the defense: a body, its equipment and tags; model and revision tell designs and their
/// updates apart. The designs an empire starts with come from the unit design database.
/// </summary>
public class UnitDesign : ConstructibleElement, ICloneable
{
	private UnitBodyDefinition unitBodyDefinition;

	public UnitDesign()
	{
		this.Tags = new Tags();
		this.UnitEquipmentSet = new UnitEquipmentSet();
	}

	[XmlAttribute]
	public uint Model { get; set; }

	[XmlAttribute]
	public uint ModelRevision { get; set; }

	[XmlAttribute]
	public bool Hidden { get; set; }

	[XmlAttribute]
	public bool RemoveOutdated { get; set; }

	[XmlAttribute]
	public ulong Barcode { get; set; }

	[XmlElement("UnitBodyDefinitionReference")]
	public XmlNamedReference UnitBodyDefinitionReference { get; set; }

	/// <summary>
	/// Gets or sets the abilities that the design gives its units (UnitAbilityResettle...), or
	/// null.
	/// </summary>
	[XmlElement("UnitAbilityReference")]
	public XmlNamedReference[] UnitAbilityReferences { get; set; }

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

	[XmlElement("UnitEquipmentSet")]
	public UnitEquipmentSet XmlSerializableUnitEquipmentSet
	{
		get
		{
			return this.UnitEquipmentSet;
		}
		set
		{
			this.UnitEquipmentSet = value;
		}
	}

	/// <summary>
	/// Gets the name with the revision, e.g. "UnitDesignSettler.2".
	/// </summary>
	[XmlIgnore]
	public StaticString FullName
	{
		get
		{
			return this.XmlSerializableName + "." + this.ModelRevision;
		}
	}

	[XmlIgnore]
	public virtual string LocalizedName
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	[XmlIgnore]
	public Tags Tags { get; private set; }

	[XmlIgnore]
	public UnitEquipmentSet UnitEquipmentSet { get; private set; }

	/// <summary>
	/// Gets the body, found in the unit body database by the reference's name.
	/// </summary>
	[XmlIgnore]
	public UnitBodyDefinition UnitBodyDefinition
	{
		get
		{
			if (this.unitBodyDefinition == null && this.UnitBodyDefinitionReference != null)
			{
				IDatabase<UnitBodyDefinition> database = Databases.GetDatabase<UnitBodyDefinition>(false);
				if (database != null)
				{
					database.TryGetValue(this.UnitBodyDefinitionReference, out this.unitBodyDefinition);
				}
			}
			return this.unitBodyDefinition;
		}
	}

	/// <summary>
	/// Gets or sets the unit that stands for this design in the simulation.
	/// </summary>
	[XmlIgnore]
	public IGameEntity Context { get; set; }

	/// <summary>
	/// The price of a design: what it costs in money to build.
	/// </summary>
	public static bool TryGetUnitPrice(UnitDesign unitDesign, out float price)
	{
		price = 0f;
		if (unitDesign == null || unitDesign.Costs == null)
		{
			return false;
		}
		foreach (IConstructionCost cost in unitDesign.Costs)
		{
			if (cost.ResourceName == DepartmentOfTheTreasury.Resources.EmpireMoney)
			{
				price += cost.GetValue();
			}
		}
		return true;
	}

	public object Clone()
	{
		UnitDesign clone = (UnitDesign)this.MemberwiseClone();
		clone.Tags = new Tags();
		foreach (StaticString tag in this.Tags)
		{
			clone.Tags.AddTag(tag);
		}
		clone.UnitEquipmentSet = (UnitEquipmentSet)this.UnitEquipmentSet.Clone();
		clone.Context = null;
		return clone;
	}
}
