using System;
using System.Xml.Linq;

/// <summary>
/// A saved game, as read from its file: its title, its turn, when it was saved, and the game it
/// holds.
/// </summary>
public class GameSaveDescriptor
{
	public GameSaveDescriptor(string sourceFileName, XElement game)
	{
		this.SourceFileName = sourceFileName;
		this.Game = game;
		this.Title = (string)game.Attribute("Title");
		this.Turn = (int)game.Attribute("Turn");
		this.DateTime = (DateTime)game.Attribute("DateTime");
	}

	public string SourceFileName { get; private set; }

	public string Title { get; private set; }

	public int Turn { get; private set; }

	public DateTime DateTime { get; private set; }

	/// <summary>
	/// Gets the saved game's element: the world, then the game's state.
	/// </summary>
	public XElement Game { get; private set; }
}
