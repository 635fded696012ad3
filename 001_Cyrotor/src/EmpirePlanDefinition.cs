/// <summary>
/// A plan of an empire; named only in the empire plan provider's contract.
/// </summary>
public class EmpirePlanDefinition
{
}
