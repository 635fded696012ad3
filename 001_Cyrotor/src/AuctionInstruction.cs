/// <summary>
/// One instruction of the auction that the bailiff reports to an empire.
/// </summary>
public class AuctionInstruction
{
}
