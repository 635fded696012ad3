/*
 * Contract for datatable elements that carry a category.
 */
using Cyrotor;

public
interface IDatatableElementWithCategory
{
    StaticString Category { get; }
}
