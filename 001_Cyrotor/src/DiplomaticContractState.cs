/// <summary>
/// Names five diplomatic contract states, with Negotiation as the default value 0.
/// </summary>
public enum DiplomaticContractState
{
	Negotiation,
	Proposed,
	Signed,
	Refused,
	Ignored
}
