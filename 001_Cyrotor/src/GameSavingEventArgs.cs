using System;

/// <summary>
/// A game is being saved, to a file.
/// </summary>
public class GameSavingEventArgs : EventArgs
{
	public GameSavingEventArgs(string title, string outputFilePath)
	{
		this.Title = title;
		this.OutputFilePath = outputFilePath;
	}

	public string Title { get; private set; }

	public string OutputFilePath { get; private set; }
}
