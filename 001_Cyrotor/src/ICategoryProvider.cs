/*
 * Contract for items that expose a category and a subcategory.
 */
using Cyrotor;

public
interface ICategoryProvider
{
    StaticString Category { get; }

    StaticString SubCategory { get; }
}
