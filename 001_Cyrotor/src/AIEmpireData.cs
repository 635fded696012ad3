/// <summary>
/// What the AI knows of an empire; named only in the empire data helper's contract.
/// </summary>
public class AIEmpireData
{
}
