/*
 * Defines a technology as a constructible element with a fixed cost-reduction category and default
 * and tooltip classes. Its category and subcategory are not stored. They are taken from an XML
 * override element, or else from the first entry returned by GetUnlocksByTechnology, and the
 * result is cached on first read. Setting either through the protected setters has no effect.
 */
using System.Xml.Serialization;
using Cyrotor.Xml.Serialization;

public class TechnologyDefinition : DepartmentOfScience.ConstructibleElement
{
    /// <summary>
    /// Name keys of particular technologies, kept as shared static fields.
    /// </summary>
    public static class Names
	{
		public static Cyrotor.StaticString MarketplaceHeroes = "TechnologyDefinitionMarketplaceHeroes";
		public static Cyrotor.StaticString MarketplaceResources = "TechnologyDefinitionMarketplaceResources";
		public static Cyrotor.StaticString MarketplaceMercenaries = "TechnologyDefinitionMarketplaceMercenaries";
		public static Cyrotor.StaticString LandTrade = "TechnologyDefinitionRoad";
		public static Cyrotor.StaticString SeaTrade = "TechnologyDefinitionDocks";
		public static Cyrotor.StaticString WinterEffectImmunity = "TechnologyDefinitionWinterShifters10";
	}

    /// <summary>
    /// Category pair loaded from XML attributes; the string properties convert to and from the
    /// StaticString properties they wrap.
    /// </summary>
    public class CategoryProvider : ICategoryProvider
    {
        public CategoryProvider()
        {

        }

        [XmlIgnore]
        public Cyrotor.StaticString Category { get; set; }
        [XmlIgnore]
        public Cyrotor.StaticString SubCategory { get; set; }

        [XmlAttribute("Category")]
        public string XmlSerializableCategory
        {
            get
            {
                return this.Category;
            }
            set
            {
                this.Category = value;
            }
        }

        [XmlAttribute("SubCategory")]
        public string XmlSerializableSubCategory
        {
            get
            {
                return this.SubCategory;
            }
            set
            {
                this.SubCategory = value;
            }
        }
    }

    public static readonly string ReadOnlyCategory = "Technology";
	public static readonly string ReadOnlyDefaultClass = "ClassEmpire";

	/// <summary>
	/// Cache filled on first read of Category or SubCategory. Once set, later changes to
	/// UnlockCategoryOverride or to the unlock list are not seen. While it is null, every read
	/// looks up the provider again.
	/// </summary>
	private ICategoryProvider overridedCategoryProvider;

	[XmlAttribute("Visibility")]
	public TechnologyDefinitionVisibility Visibility { get; set; }

	[XmlAttribute("InvisibleReward")]
	public bool InvisibleReward { get; set; }
	
	[XmlElement("UnlockCategoryOverride")]
	public CategoryProvider UnlockCategoryOverride { get; set; }

	[XmlIgnore]
	public override Cyrotor.StaticString CostReductionCategory
	{
		get
		{
			return ReadOnlyCategory;
		}
	}

	[XmlIgnore]
	public override Cyrotor.StaticString Category
	{
		get
		{
			if (this.overridedCategoryProvider == null)
			{
				this.overridedCategoryProvider = this.GetUnlockCategoryProvider();
			}

			if (this.overridedCategoryProvider != null)
			{
				return this.overridedCategoryProvider.Category;
			}

			return Cyrotor.StaticString.Empty;
		}
		protected set
		{

		}
	}

	[XmlIgnore]
	public override Cyrotor.StaticString SubCategory
	{
		get
		{
			if (this.overridedCategoryProvider == null)
			{
				this.overridedCategoryProvider = this.GetUnlockCategoryProvider();
			}

			if (this.overridedCategoryProvider != null)
			{
				return this.overridedCategoryProvider.SubCategory;
			}

			return Cyrotor.StaticString.Empty;
		}
		protected set
		{

		}
	}

	public TechnologyDefinition()
	{
		this.Visibility = TechnologyDefinitionVisibility.Visible;
		this.DefaultClass = ReadOnlyDefaultClass;
		this.TooltipClass = ReadOnlyCategory;
	}

	/// <summary>
	/// The override element wins; otherwise the loop returns on its first item, so only the first
	/// unlock is used, and an empty or null list gives null.
	/// </summary>
	private ICategoryProvider GetUnlockCategoryProvider()
	{
		if (this.UnlockCategoryOverride != null)
		{
			return this.UnlockCategoryOverride;
		}

		var unlocksByTechnology = GetUnlocksByTechnology();
		if (unlocksByTechnology != null)
		{
			foreach (var item in unlocksByTechnology)
			{
				return item;
			}
		}

		return null;
	}
}
