/// <summary>
/// One instruction of the auction that the bailiff reports to an empire.
/// </summary>
public class AuctionInstruction
{
	/// <summary>
	/// Gets or sets the instruction's rank in the report: the lower, the sooner.
	/// </summary>
	public int Priority { get; set; }
}
