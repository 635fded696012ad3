/// <summary>
/// The world cursor of a selected kaiju.
/// </summary>
public class KaijuWorldCursor : WorldCursor
{
}
