/// <summary>
/// A player of the game.
/// </summary>
public class Player
{
}
