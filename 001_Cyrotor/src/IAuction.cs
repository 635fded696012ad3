/*
 * Contract for an auction over an empire's items, with sort direction, sale limits and priority,
 * and a SellNext call that returns an Order and adds auction instructions.
 */
using System.Collections.Generic;
using Cyrotor.Unity.Game.Orders;

public
interface IAuction
{
    bool DescendantSort { get; set; }

    float MaximumNumberOfSale { get; set; }

    float MaximumScoreToSale { get; set; }

    int Priority { get; set; }

    int SalableItemCount { get; }

    void GatherAuctionItems(Empire empire);

    Order SellNext(Empire empire, ref List<AuctionInstruction> instructions);

    void SortAuctionItems();
}
