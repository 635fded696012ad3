/// <summary>
/// The screen shown while a game loads.
/// </summary>
public static class LoadingScreen
{
	/// <summary>
	/// Gets or sets whether the loading screen is up.
	/// </summary>
	public static bool LoadingInProgress { get; set; }
}
