/*
 * Tooltip data that gathers the simulation descriptors of the regional effects that one or more
 * kaijus apply to a city. Both data constructors make the city the simulation context and keep
 * their own list of kaijus. GetDescriptors asks the current game's regional effects service for
 * each kaiju's effects in that city and merges their descriptors without repeats. Category and
 * SubCategory come from static fields that both start as "Hide".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

public class KaijuInfluenceInCityTooltipData : ICategoryProvider, IDescriptorEffectProvider, ISimulationContextProvider
{
    public KaijuInfluenceInCityTooltipData(City city, Kaiju kaiju)
    {
        this.city = city;
        this.kaijus = new List<Kaiju>();
        this.kaijus.Add(kaiju);
        // The city itself serves as the simulation context returned by SimulationContext.
        this.context = this.city;
    }

    /// <summary>
    /// Copies the caller's list and removes repeated kaijus, so each kaiju's effects are queried
    /// once.
    /// </summary>
    public KaijuInfluenceInCityTooltipData(City city, List<Kaiju> kaijus)
    {
        this.city = city;
        this.kaijus = new List<Kaiju>();
        this.kaijus.AddRange(kaijus);
        this.kaijus = this.kaijus.Distinct<Kaiju>().ToList<Kaiju>();
        this.context = this.city;
    }

    /// <summary>
    /// Leaves every field unset; GetDescriptors then returns null and ToString falls back to the
    /// base text.
    /// </summary>
    public KaijuInfluenceInCityTooltipData()
    {
    }

    /// <summary>
    /// Static and writable, so a change here affects Category for every instance.
    /// </summary>
    public static StaticString DefaultCategory = "Hide";

    public static StaticString DefaultSubCategory = "Hide";

    ~KaijuInfluenceInCityTooltipData()
    {
    }

    public StaticString DefaultClass
    {
        get
        {
            return "Kaiju";
        }
    }

    public SimulationObject SimulationContext
    {
        get
        {
            return this.context;
        }
    }

    private List<Kaiju> kaijus;

    private City city;

    private SimulationObjectWrapper context;


    /// <summary>
    /// Returns null instead of an empty sequence when no kaiju is held. Resolves the regional
    /// effects service from the running game, so it needs a loaded game.
    /// </summary>
    public IEnumerable<SimulationDescriptor> GetDescriptors()
    {
        if (this.kaijus == null || this.kaijus.Count <= 0)
        {
            return null;
        }
        IGameService gameService = Services.GetService<IGameService>();
        IRegionalEffectsService regionalEffectsService = gameService.Game.Services.GetService<IRegionalEffectsService>();
        List<SimulationDescriptor> list = new List<SimulationDescriptor>();
        using (List<Kaiju>.Enumerator enumerator = this.kaijus.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Kaiju k = enumerator.Current;

                // Effects whose provider is this kaiju and whose target is this city, matched by
                // their two GUIDs.
                RegionalEffect[] effectsInEntityByProvider = regionalEffectsService.GetEffectsInEntityByProvider(this.city.GUID, k.GUID);
                foreach (RegionalEffect regionalEffect in effectsInEntityByProvider)
                {
                    list.AddRange(regionalEffect.Definition.Descriptors);
                }
            }
        }
        // Two kaijus can contribute the same descriptor; Distinct keeps one copy, using the
        // descriptor type's equality.
        list = list.Distinct<SimulationDescriptor>().ToList<SimulationDescriptor>();
        return list;
    }

    public StaticString Category
    {
        get
        {
            return KaijuInfluenceInCityTooltipData.DefaultCategory;
        }
    }

    public StaticString SubCategory
    {
        get
        {
            return KaijuInfluenceInCityTooltipData.DefaultSubCategory;
        }
    }

    public override string ToString()
    {
        if (this.kaijus != null)
        {
            return "TooltipData: KaijuInfleunceInCity";
        }
        return base.ToString();
    }
}
