/*
 * Holds what a tooltip needs to show a strategic or luxury resource deposit that belongs to a
 * city. It keeps the resource name, a tooltip class and category chosen from the resource type,
 * and the city, which serves as both the simulation context and the source of the empire. The
 * booster members stay empty until a caller assigns Constructible, and the booster state is hidden
 * by default.
 */
using System;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class CityResourceTooltipData : ICategoryProvider, ICostFeatureProvider
{
    public CityResourceTooltipData(ResourceDefinition resourceDefinition, City city, PointOfInterest pointOfInterest)
    {
        Diagnostics.Assert(resourceDefinition != null);
        Diagnostics.Assert(city != null);

        // Any type other than Strategic is treated as luxury, so both the tooltip class and the
        // category take the luxury values.
        if (resourceDefinition.ResourceType == ResourceDefinition.Type.Strategic)
        {
            this.TooltipClass = "StrategicResource";
            this.Category = "ResourceDeposit_Strategic";
        }
        else
        {
            this.TooltipClass = "LuxuryResource";
            this.Category = "ResourceDeposit_Luxury";
        }

        this.City = city;
        this.PointOfInterest = pointOfInterest;
        this.ShowBoosterState = false;
        this.ResourceName = resourceDefinition.Name;
    }

    public StaticString ResourceName
    {
        get;
        set;
    }

    public StaticString Category
    {
        get;
        private set;
    }

    public StaticString SubCategory
    {
        get
        {
            return StaticString.Empty;
        }
    }

    public StaticString TooltipClass
    {
        get;
        private set;
    }

    /// <summary>
    /// Empty until Constructible is set; after that it is that element's name.
    /// </summary>
    public StaticString BoosterDefinitionName
    {
        get
        {
            return (this.Constructible == null) ? StaticString.Empty : this.Constructible.Name;
        }
    }

    /// <summary>
    /// Read through City on each access, so it always reflects the city's current empire.
    /// </summary>
    public Empire Empire
    {
        get
        {
            return this.City.Empire;
        }
    }

    public City City
    {
        get;
        set;
    }

    public PointOfInterest PointOfInterest
    {
        get;
        set;
    }

    public SimulationObjectWrapper Context
    {
        get
        {
            return this.City;
        }
    }

    public ConstructibleElement Constructible
    {
        get;
        set;
    }

    public bool ShowBoosterState
    {
        get;
        set;
    }
}
