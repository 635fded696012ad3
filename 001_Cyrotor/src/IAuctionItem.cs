/// <summary>
/// Contract for an auctionable item with a score, a removal flag and a comparison.
/// </summary>
public
interface IAuctionItem
{
    bool NeedToBeRemoved { get; }

    float Score { get; }

    int CompareTo(IAuctionItem item);
}
