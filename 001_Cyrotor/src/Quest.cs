/// <summary>
/// A quest that an empire takes on.
/// </summary>
public class Quest
{
}
