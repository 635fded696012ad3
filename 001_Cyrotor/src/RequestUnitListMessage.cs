/// <summary>
/// A request for a list of units; named only in the intelligence helper's contract.
/// </summary>
public class RequestUnitListMessage
{
}
