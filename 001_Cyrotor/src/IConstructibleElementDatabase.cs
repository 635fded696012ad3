/*
 * Contract that queries the available constructible elements by category in several result shapes
 * and looks one up by name.
 */
using System.Collections.Generic;
using Cyrotor;

public
interface IConstructibleElementDatabase
{
    DepartmentOfIndustry.ConstructibleElement[] GetAvailableConstructibleElements(params StaticString[] categories);

    void FillAvailableConstructibleElements(ref List<DepartmentOfIndustry.ConstructibleElement> list, params StaticString[] categories);

    /// <summary>
    /// Unlike the params overloads, this one takes the categories as an explicit array and returns
    /// a jagged array through the out parameter.
    /// </summary>
    void GetAvailableConstructibleElements(StaticString[] categories, out DepartmentOfIndustry.ConstructibleElement[][] collections);

    IEnumerable<DepartmentOfIndustry.ConstructibleElement> GetAvailableConstructibleElementsAsEnumerable(params StaticString[] categories);

    bool TryGetValue(StaticString constructibleElementName, out DepartmentOfIndustry.ConstructibleElement constructibleElement);
}
