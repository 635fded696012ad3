/// <summary>
/// A tag that a tagged object holds.
/// </summary>
public class Tag
{
}
