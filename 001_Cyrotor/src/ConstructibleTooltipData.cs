/*
 * Wraps a constructible element together with an empire and a simulation context, so tooltip
 * features can read it through common interfaces. Most members forward to the element when it
 * implements the matching interface, and otherwise return an empty or default value. Unit ability
 * queries ask the context first and the element second. Title and icon lookups fall back to the
 * context's GUI entry and then to the GUI service's entry under the element name. Subclasses can
 * replace the element through the protected Constructible setter and can extend GetDescriptors.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Xml;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class ConstructibleTooltipData : IUnitAbilityController, IAttributeFeatureProvider, IBattleActionProvider, ICategoryProvider, ICostFeatureProvider, IDescriptorEffectProvider, IEquipmentProvider, IImageFeatureProvider, ISimulationContextProvider, ITitleFeatureProvider
{
    #region Protected fields
    /// <summary>
    /// May be null; Category, SubCategory, DefaultClass and GetDescriptors check for that and
    /// return empty results.
    /// </summary>
    protected ConstructibleElement constructibleElement;
    #endregion

    #region Private fields
    private SimulationObjectWrapper context;
    private Empire empire;
    #endregion

    #region Constructors
    public ConstructibleTooltipData(Empire empire, SimulationObjectWrapper context, ConstructibleElement constructibleElement)
        : this()
    {
        this.empire = empire;
        this.context = context;
        this.constructibleElement = constructibleElement;
    }

    /// <summary>
    /// The element is read from the construction once, so a later change to the construction's
    /// element is not followed by this tooltip.
    /// </summary>
    public ConstructibleTooltipData(Empire empire, SimulationObjectWrapper context, Construction construction)
        : this()
    {
        this.empire = empire;
        this.context = context;
        this.constructibleElement = construction.ConstructibleElement;
    }

    public ConstructibleTooltipData()
    {
    }

    ~ConstructibleTooltipData()
    {
    }
    #endregion

    #region IBattleActionProvider
    /// <summary>
    /// Null when the element does not provide a battle action.
    /// </summary>
    public XmlNamedReference BattleActionName
    {
        get
        {
            if (this.constructibleElement is IBattleActionProvider)
            {
                return (this.constructibleElement as IBattleActionProvider).BattleActionName;
            }

            return null;
        }
    }
    #endregion

    #region ICategoryProvider
    public StaticString Category
    {
        get
        {
            return this.constructibleElement == null ? StaticString.Empty : this.constructibleElement.Category;
        }
    }
    #endregion

    #region Public properties
    public ConstructibleElement Constructible
    {
        get { return this.constructibleElement; }
        protected set { this.constructibleElement = value; }
    }
    #endregion

    #region ISimulationContextProvider
    public SimulationObjectWrapper Context
    {
        get { return this.context; }
    }
    #endregion

    #region Generic tooltip properties.
    public StaticString DefaultClass
    {
        get
        {
            return this.constructibleElement == null ? StaticString.Empty : this.constructibleElement.DefaultClass;
        }
    }

    public Empire Empire
    {
        get { return this.empire; }
    }

    public SimulationObject SimulationContext
    {
        get
        {
            return (SimulationObject)this.context;
        }
    }

    public StaticString SubCategory
    {
        get
        {
            return this.constructibleElement == null ? StaticString.Empty : this.constructibleElement.SubCategory;
        }
    }

    /// <summary>
    /// Resolves the title in this order: the element's own title, the GUI entry of the context, the
    /// GUI entry registered under the element name, and finally the raw element name.
    /// </summary>
    public string Title
    {
        get
        {
            if (this.constructibleElement is ITitleFeatureProvider)
            {
                return (this.constructibleElement as ITitleFeatureProvider).Title;
            }

            var guiEntity = this.context as IGuiEntity;
            if (guiEntity != null && guiEntity.Gui != null)
            {
                return guiEntity.Gui.Title;
            }

            var service = Services.GetService<IGuiService>();
            GuiElement guiElement;
            if (service.GuiPanelHelper.TryGetGuiElement(this.constructibleElement.Name, out guiElement))
            {
                return guiElement.Title;
            }

            return this.constructibleElement.Name;
        }
    }

    /// <summary>
    /// When the element carries no equipment, a newly constructed set is returned instead of null,
    /// so callers can read it without a null check.
    /// </summary>
    public UnitEquipmentSet UnitEquipmentSet
    {
        get
        {
            if (this.constructibleElement is IEquipmentProvider)
            {
                return (this.constructibleElement as IEquipmentProvider).UnitEquipmentSet;
            }

            return new UnitEquipmentSet();
        }
    }
    #endregion

    #region IUnitAbilityController
    /// <summary>
    /// The context is asked first, so abilities of the live context win over those declared by the
    /// element. The element decides only when the context is not an ability controller, and false
    /// means neither one is.
    /// </summary>
    public bool CheckUnitAbility(StaticString unitAbilityName, int level = -1)
    {
        if (this.context is IUnitAbilityController)
        {
            return (this.context as IUnitAbilityController).CheckUnitAbility(unitAbilityName, level);
        }
        else if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).CheckUnitAbility(unitAbilityName, level);
        }

        return false;
    }

    /// <summary>
    /// Uses the same order as CheckUnitAbility; returns null when neither source is an ability
    /// controller.
    /// </summary>
    public StaticString[] GetUnitAbilityParameters(StaticString unitAbilityName)
    {
        if (this.context is IUnitAbilityController)
        {
            return (this.context as IUnitAbilityController).GetUnitAbilityParameters(unitAbilityName);
        }
        else if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).GetUnitAbilityParameters(unitAbilityName);
        }

        return null;
    }

    /// <summary>
    /// Uses the same order again, but the fallback is an empty array rather than null.
    /// </summary>
    public UnitAbilityReference[] GetAbilities()
    {
        if (this.context is IUnitAbilityController)
        {
            return (this.context as IUnitAbilityController).GetAbilities();
        }
        else if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).GetAbilities();
        }

        return new UnitAbilityReference[0];
    }
    #endregion

    #region IAttributeFeatureProvider
    public float GetAttributeValue(StaticString attributeName)
    {
        if (this.constructibleElement is IAttributeFeatureProvider)
        {
            return (this.constructibleElement as IAttributeFeatureProvider).GetAttributeValue(attributeName);
        }

        return 0f;
    }

    /// <summary>
    /// Always zero, so an attribute row built from this data gets the normal, neither bonus nor
    /// malus, tint in FeatureItemAttribute.
    /// </summary>
    public float GetAttributeDelta(StaticString attributeName)
    {
        return 0f;
    }
    #endregion

    #region IDescriptorEffectProvider
    /// <summary>
    /// This is an iterator, so the null check runs on first enumeration rather than when the method
    /// is called, and the element's descriptors are streamed as they are enumerated.
    /// </summary>
    public virtual IEnumerable<SimulationDescriptor> GetDescriptors()
    {
        if (this.constructibleElement == null)
        {
            yield break;
        }

        foreach (SimulationDescriptor descriptor in this.constructibleElement.Descriptors)
        {
            yield return descriptor;
        }
    }
    #endregion

    #region IImageFeatureProvider
    /// <summary>
    /// Tries the element's own icon first. Otherwise the GUI entry comes from the context when it
    /// is a GUI entity, or from the GUI service by element name. A context GUI entity whose Gui is
    /// null ends with texture null and false.
    /// </summary>
    public bool TryGetTextureFromIcon(StaticString size, out Texture2D texture)
    {
        if (this.constructibleElement is IImageFeatureProvider)
        {
            return (this.constructibleElement as IImageFeatureProvider).TryGetTextureFromIcon(size, out texture);
        }

        var service = Services.GetService<IGuiService>();
        GuiElement guiElement;

        var guiEntity = this.context as IGuiEntity;
        if (guiEntity != null)
        {
            guiElement = guiEntity.Gui;
        }
        else
        {
            service.GuiPanelHelper.TryGetGuiElement(this.constructibleElement.Name, out guiElement);
        }

        if (guiElement != null && service.GuiPanelHelper.TryGetTextureFromIcon(guiElement, size, out texture))
        {
            return true;
        }

        texture = null;
        return false;
    }
    #endregion

    #region Miscellaneous
    public override string ToString()
    {
        return this.Constructible == null ? base.ToString() : ("TooltipData: " + this.Constructible.Name);
    }
    #endregion
}
