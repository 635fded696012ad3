/// <summary>
/// A list of rewards that may drop.
/// </summary>
public class Droplist
{
}
