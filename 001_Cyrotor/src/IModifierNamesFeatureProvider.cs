/*
 * Declares a provider exposing modifier names as a List of StaticString, which callers can modify.
 */
using System.Collections.Generic;
using Cyrotor;

public interface IModifierNamesFeatureProvider
{
    List<StaticString> ModifierNames
    {
        get;
    }
}
