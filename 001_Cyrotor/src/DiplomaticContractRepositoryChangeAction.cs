/// <summary>
/// Tags a diplomatic contract repository change: Add, Remove, Clear, or Undefined as 3.
/// </summary>
public enum DiplomaticContractRepositoryChangeAction
{
	Add,
	Remove,
	Clear,
	Undefined
}
