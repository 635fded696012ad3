/// <summary>
/// A term that proposes another contract.
/// </summary>
public class DiplomaticTermProposal
{
}
