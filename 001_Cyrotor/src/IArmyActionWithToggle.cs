/*
 * Contract for army actions with a per-army toggle state and a description override for each
 * state.
 */
using Cyrotor;

public
interface IArmyActionWithToggle
    {
        bool IsToggled(Army army);

        StaticString ToggledOffDescriptionOverride { get; }

        StaticString ToggledOnDescriptionOverride { get; }
    }
