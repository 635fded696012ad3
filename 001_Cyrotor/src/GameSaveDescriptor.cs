using System;
using System.Xml.Linq;

/// <summary>
/// A saved game, as read from its file (&lt;GameSave Title DateTime&gt;): its title, when it was
/// saved, its turn, and the game's element, which holds the world and the game's state.
/// </summary>
public class GameSaveDescriptor
{
	public GameSaveDescriptor(string sourceFileName, XElement gameSave)
	{
		this.SourceFileName = sourceFileName;
		this.Title = (string)gameSave.Attribute("Title");
		this.DateTime = (DateTime)gameSave.Attribute("DateTime");
		this.Game = gameSave.Element("Game");
		this.Turn = (int)this.Game.Attribute("Turn");
	}

	public string SourceFileName { get; private set; }

	public string Title { get; private set; }

	public DateTime DateTime { get; private set; }

	public int Turn { get; private set; }

	public XElement Game { get; private set; }
}
