/// <summary>
/// Where a tradable on the market came from.
/// </summary>
public enum TradableOrigin : sbyte
{
	Undefined = -1,
	Empire,
	Market,
}
