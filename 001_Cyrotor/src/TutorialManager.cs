/// <summary>
/// The tutorial: while it is on, it locks the actions it has not reached.
/// </summary>
public static class TutorialManager
{
	public static bool IsActivated { get; set; }
}
