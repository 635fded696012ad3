/// <summary>
/// A player of the game.
/// </summary>
public class Player
{
	public Empire Empire { get; set; }

	public string LocalizedName { get; set; }
}
