/*
 * Contract for garrison actions with a toggle state and settable description overrides.
 */
using Cyrotor;

public
interface IGarrisonActionWithToggle
{
    bool IsToggled(Garrison garrison);

    StaticString ToggledOffDescriptionOverride { get; set; }

    StaticString ToggledOnDescriptionOverride { get; set; }
}
