/// <summary>
/// Kind of change to the player repository.
/// </summary>
public enum PlayerRepositoryChangeAction
{
	Add,
	Remove,
	Change
}
