/*
 * Contract that reads an attribute's value and its delta by attribute name.
 */
using Cyrotor;

public
interface IAttributeFeatureProvider
{
    float GetAttributeValue(StaticString attributeName);

    float GetAttributeDelta(StaticString attributeName);
}
