/// <summary>
/// A trade route of a city to another.
/// </summary>
public class TradeRoute
{
}
