/*
 * Declares a binary-serializable tradable with a UID, a quantity, a category, int exclusion bits,
 * and first-placed, last-exchanged and last-hit turns. It adds a per-empire validity check, prices
 * with sales taxes and a reference-name try-get.
 */
using Cyrotor;
using Cyrotor.IO;
using Cyrotor.Unity.Game;

public interface ITradable : IBinarySerializable
{
	int EmpireExclusionBits { get; }

	float Quantity { get; }

	TradableCategoryDefinition TradableCategoryDefinition { get; }

	int TurnWhenFirstPlacedOnMarket { get; }

	int TurnWhenLastExchangedOnMarket { get; }

	int TurnWhenLastHitOnMarket { get; }

    ulong UID { get; }

    bool IsTradableValid(Empire empire);

    float GetPriceWithSalesTaxes(TradableTransactionType transactionType, Empire empire);

    /// <summary>
    /// This overload adds an explicit quantity; the shorter one takes no quantity.
    /// </summary>
    float GetPriceWithSalesTaxes(TradableTransactionType transactionType, Empire empire, float quantity);

    bool TryGetReferenceName(Empire empire, out string referenceName);
}
