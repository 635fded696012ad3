/// <summary>
/// Contract for droppables that carry an integer quantity.
/// </summary>
public
interface IDroppableWithQuantity
{
    int Quantity { get; }
}
