using System.Collections.Generic;

/// <summary>
/// What the lobby sets up a game with: the world file, how many empires, and which ones the AI
/// plays; or the save to load instead of the world file.
/// </summary>
public class GameSettings
{
	public GameSettings(string worldFilePath, int empireCount, IEnumerable<int> empiresControlledByAI, string gameSaveFilePath = null)
	{
		this.WorldFilePath = worldFilePath;
		this.EmpireCount = empireCount;
		this.EmpiresControlledByAI = new HashSet<int>(empiresControlledByAI);
		this.GameSaveFilePath = gameSaveFilePath;
	}

	public string GameSaveFilePath { get; private set; }

	public string WorldFilePath { get; private set; }

	public int EmpireCount { get; private set; }

	public HashSet<int> EmpiresControlledByAI { get; private set; }
}
