using System.Collections.Generic;

/// <summary>
/// What the lobby sets up a game with: the world file, how many empires, and which ones the AI
/// plays.
/// </summary>
public class GameSettings
{
	public GameSettings(string worldFilePath, int empireCount, IEnumerable<int> empiresControlledByAI)
	{
		this.WorldFilePath = worldFilePath;
		this.EmpireCount = empireCount;
		this.EmpiresControlledByAI = new HashSet<int>(empiresControlledByAI);
	}

	public string WorldFilePath { get; private set; }

	public int EmpireCount { get; private set; }

	public HashSet<int> EmpiresControlledByAI { get; private set; }
}
