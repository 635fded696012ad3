/// <summary>
/// Synchronisation levels; Undefined is 0, so A, B and c are 1 to 3.
/// </summary>
public enum GameClientStateSynchronisationLevel
{
	Undefined = 0,
	A,
	B,
	c,
}
