/*
 * Tooltip data for a technology and the constructible elements it covers. The first element,
 * exposed as Constructible, answers most feature queries (battle action, equipment, attributes,
 * unit abilities, descriptors, category) when it implements the matching interface; otherwise a
 * neutral default comes back. Title and icon are looked up through the GUI service's panel helper
 * in fixed orders that fall back from element to technology or the other way round. ToList splits
 * the instance into one ConstructibleTooltipData per element for per-item display.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Xml;
using UnityEngine;

public class MultipleConstructibleTooltipData : IUnitAbilityController, IAttributeFeatureProvider, IBattleActionProvider, ICategoryProvider, ICostFeatureProvider, IDescriptorEffectProvider, IEquipmentProvider, IImageFeatureProvider, ITitleFeatureProvider
{
    /// <summary>
    /// Index 0 drives most answers, so most members expect at least one element.
    /// </summary>
    private List<ConstructibleElement> constructibleElements;

    private TechnologyDefinition technologyDefinition;

    private SimulationObjectWrapper context;

    private Empire empire;

    /// <summary>
    /// Wraps the single element in a new list so that both constructors share the same code paths.
    /// </summary>
    public MultipleConstructibleTooltipData(Empire empire, SimulationObjectWrapper context, ConstructibleElement constructibleElements, TechnologyDefinition technologyDefinition, TechnologyState state = TechnologyState.Normal)
    {
        this.empire = empire;
        this.context = context;
        this.constructibleElements = new List<ConstructibleElement>();
        this.constructibleElements.Add(constructibleElements);
        this.technologyDefinition = technologyDefinition;
        this.CurrentTechnologyState = state;
    }

    /// <summary>
    /// Keeps the caller's list by reference, so later changes to it show up through Constructibles
    /// and ToList.
    /// </summary>
    public MultipleConstructibleTooltipData(Empire empire, SimulationObjectWrapper context, List<ConstructibleElement> constructibleElements, TechnologyDefinition technologyDefinition, TechnologyState state = TechnologyState.Normal)
    {
        this.empire = empire;
        this.context = context;
        this.constructibleElements = constructibleElements;
        this.technologyDefinition = technologyDefinition;
        this.CurrentTechnologyState = state;
    }

    /// <summary>
    /// Leaves every field unset, including the element list.
    /// </summary>
    public MultipleConstructibleTooltipData()
    {
    }

    ~MultipleConstructibleTooltipData()
    {
    }

    public XmlNamedReference BattleActionName
    {
        get
        {
            // Null when the first element provides no battle action.
            if (this.Constructible is IBattleActionProvider)
            {
                return (this.Constructible as IBattleActionProvider).BattleActionName;
            }
            return null;
        }
    }

    /// <summary>
    /// An empty list gives StaticString.Empty; otherwise the first element's category is used.
    /// </summary>
    public StaticString Category
    {
        get
        {
            if (this.constructibleElements.Count == 0)
            {
                return StaticString.Empty;
            }
            return this.constructibleElements[0].Category;
        }
    }

    /// <summary>
    /// Indexes directly, so an empty list throws ArgumentOutOfRangeException here and in every
    /// member that reads this property.
    /// </summary>
    public ConstructibleElement Constructible
    {
        get
        {
            return this.constructibleElements[0];
        }
    }

    public List<ConstructibleElement> Constructibles
    {
        get
        {
            return this.constructibleElements;
        }
    }

    public SimulationObjectWrapper Context
    {
        get
        {
            return this.context;
        }
    }

    /// <summary>
    /// A null list gives StaticString.Empty; otherwise the first element's class is used.
    /// </summary>
    public StaticString DefaultClass
    {
        get
        {
            if (this.constructibleElements == null)
            {
                return StaticString.Empty;
            }
            return this.constructibleElements[0].DefaultClass;
        }
    }

    public Empire Empire
    {
        get
        {
            return this.empire;
        }
    }

    public TechnologyState CurrentTechnologyState
    {
        get;
        set;
    }

    public StaticString SubCategory
    {
        get
        {
            if (this.constructibleElements.Count == 0)
            {
                return StaticString.Empty;
            }
            return this.constructibleElements[0].SubCategory;
        }
    }

    public TechnologyDefinition TechnologyDefinition
    {
        get
        {
            return this.technologyDefinition;
        }
    }

    /// <summary>
    /// Lookup order: the element's own GUI title, used only when exactly one element is held; then
    /// the technology's GUI title; then the raw technology name. Example: with two elements, the
    /// technology's title is shown even if each element has its own GUI entry.
    /// </summary>
    public string Title
    {
        get
        {
            IGuiService service = Services.GetService<IGuiService>();
            GuiElement guiElement;
            if (this.Constructible != null && this.constructibleElements.Count == 1 && service.GuiPanelHelper.TryGetGuiElement(this.Constructible.Name, out guiElement))
            {
                return guiElement.Title;
            }
            if (service.GuiPanelHelper.TryGetGuiElement(this.technologyDefinition.Name, out guiElement))
            {
                return guiElement.Title;
            }
            return this.technologyDefinition.Name;
        }
    }

    /// <summary>
    /// Returns a new empty set instead of null when the first element supplies no equipment.
    /// </summary>
    public UnitEquipmentSet UnitEquipmentSet
    {
        get
        {
            if (this.Constructible is IEquipmentProvider)
            {
                return (this.Constructible as IEquipmentProvider).UnitEquipmentSet;
            }
            return new UnitEquipmentSet();
        }
    }

    /// <summary>
    /// 0 when the first element has no attributes.
    /// </summary>
    public float GetAttributeValue(StaticString attributeName)
    {
        if (this.Constructible is IAttributeFeatureProvider)
        {
            return (this.Constructible as IAttributeFeatureProvider).GetAttributeValue(attributeName);
        }
        return 0f;
    }

    /// <summary>
    /// No delta is computed; every attribute reports 0.
    /// </summary>
    public float GetAttributeDelta(StaticString attributeName)
    {
        return 0f;
    }

    /// <summary>
    /// Only the first element's descriptors are reported, even when several elements are held.
    /// </summary>
    public IEnumerable<SimulationDescriptor> GetDescriptors()
    {
        if (this.Constructible == null)
        {
            return null;
        }
        return this.Constructible.Descriptors;
    }

    /// <summary>
    /// Icon search order: the technology's GUI element; then the first element if it provides
    /// images, whose answer is final even when false; then the context's own GUI element if the
    /// context is a GUI entity, or else the GUI element found under the first element's name.
    /// </summary>
    public bool TryGetTextureFromIcon(StaticString size, out Texture2D texture)
    {
        IGuiService service = Services.GetService<IGuiService>();
        GuiElement guiElement;
        if (this.technologyDefinition != null && service.GuiPanelHelper.TryGetGuiElement(this.technologyDefinition.Name, out guiElement) && service.GuiPanelHelper.TryGetTextureFromIcon(guiElement, size, out texture))
        {
            return true;
        }
        if (this.Constructible is IImageFeatureProvider)
        {
            return (this.Constructible as IImageFeatureProvider).TryGetTextureFromIcon(size, out texture);
        }
        IGuiEntity guiEntity = this.context as IGuiEntity;
        if (guiEntity != null)
        {
            guiElement = guiEntity.Gui;
        }
        else
        {
            service.GuiPanelHelper.TryGetGuiElement(this.constructibleElements[0].Name, out guiElement);
        }
        if (guiElement != null && service.GuiPanelHelper.TryGetTextureFromIcon(guiElement, size, out texture))
        {
            return true;
        }
        // The out parameter must be assigned before returning false.
        texture = null;
        return false;
    }

    /// <summary>
    /// Each item shares this instance's empire and context; the technology and its state are not
    /// passed on.
    /// </summary>
    public List<ConstructibleTooltipData> ToList()
    {
        return this.constructibleElements.ConvertAll<ConstructibleTooltipData>(delegate(ConstructibleElement constructibleElement)
        {
            return new ConstructibleTooltipData(Empire, Context, constructibleElement);
        });
    }

    public override string ToString()
    {
        if (this.Constructible != null)
        {
            return "TooltipData: " + this.Constructible.Name;
        }
        return base.ToString();
    }

    /// <summary>
    /// Forwards to the first element; false when that element cannot report abilities.
    /// </summary>
    public bool CheckUnitAbility(StaticString unitAbilityName, int level = -1)
    {
        if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).CheckUnitAbility(unitAbilityName, level);
        }
        return false;
    }

    /// <summary>
    /// Null when the first element cannot report abilities.
    /// </summary>
    public StaticString[] GetUnitAbilityParameters(StaticString unitAbilityName)
    {
        if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).GetUnitAbilityParameters(unitAbilityName);
        }
        return null;
    }

    /// <summary>
    /// Null when the first element cannot report abilities.
    /// </summary>
    public UnitAbilityReference[] GetAbilities()
    {
        if (this.Constructible is IUnitAbilityController)
        {
            return (this.Constructible as IUnitAbilityController).GetAbilities();
        }
        return null;
    }

    /// <summary>
    /// Set through the constructors and read through CurrentTechnologyState; this class stores the
    /// state but does not branch on it.
    /// </summary>
    public enum TechnologyState
    {
        Normal,
        Unlocked,
        AccessGranted
    }
}
