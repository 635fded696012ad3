/// <summary>
/// What the AI knows of a tradable; named only in the trade data repository's contract.
/// </summary>
public class AIData_Tradable
{
}
