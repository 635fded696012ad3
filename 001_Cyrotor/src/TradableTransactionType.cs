/// <summary>
/// Whether an empire buys from the market or sells to it.
/// </summary>
public enum TradableTransactionType
{
	Buyout,
	Sellout,
}
