/// <summary>
/// The AI commander of a navy's armies.
/// </summary>
public class BaseNavyCommander
{
}
