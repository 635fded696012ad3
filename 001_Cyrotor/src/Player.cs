using Cyrotor.Interop.Steamworks;

/// <summary>
/// A player of the game: the empire played, the Steam id and the name.
/// </summary>
public class Player
{
	public Player(Empire empire, SteamID steamID, string localizedName)
	{
		this.Empire = empire;
		this.SteamID = steamID;
		this.LocalizedName = localizedName;
	}

	public Empire Empire { get; private set; }

	public SteamID SteamID { get; private set; }

	public string LocalizedName { get; private set; }
}
