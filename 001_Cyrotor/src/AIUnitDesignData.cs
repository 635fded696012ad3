/// <summary>
/// What the AI knows of a unit design; named only in the unit design data repository's contract.
/// </summary>
public class AIUnitDesignData
{
}
