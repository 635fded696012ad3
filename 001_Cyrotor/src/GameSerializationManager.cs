using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The game's saves: the running game is saved to one XML file (&lt;GameSave Title
/// DateTime&gt;, then the game's own XML), by default in the saves folder beside the data; a save
/// is read back into a descriptor, from which the game is loaded. A file that is not a valid save
/// is refused with a logged error.
/// </summary>
public class GameSerializationManager : GameAncillary, IService, IGameSerializationService
{
	/// <summary>
	/// The parts of a saved game, in the order that Game.ReadXml reads them.
	/// </summary>
	private static readonly string[] GameParts = new string[] { "World", "GameEntityRepository", "Regions", "Empires", "KaijuTechsManager", "DiplomacyManager", "AIScheduler", "TradeManager" };

	public event EventHandler<GameSavingEventArgs> GameSaving;

	/// <summary>
	/// Gets the folder where the saves go when no file is named.
	/// </summary>
	public static string SavesDirectory
	{
		get
		{
			return Path.Combine(UnityEngine.Application.dataPath, "Saves");
		}
	}

	public GameSaveDescriptor GameSaveDescriptor { get; set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IGameSerializationService>(this);
	}

	/// <summary>
	/// The saves of the saves folder; autosaves are named after them.
	/// </summary>
	public IEnumerable<GameSaveDescriptor> GetListOfGameSaveDescritors(bool withAutoSave = true)
	{
		List<GameSaveDescriptor> gameSaveDescriptors = new List<GameSaveDescriptor>();
		if (Directory.Exists(GameSerializationManager.SavesDirectory))
		{
			foreach (string path in Directory.GetFiles(GameSerializationManager.SavesDirectory, "*.xml"))
			{
				GameSaveDescriptor gameSaveDescriptor;
				if ((withAutoSave || !Path.GetFileName(path).StartsWith(GameSaveOptions.AutoSave.ToString(), StringComparison.Ordinal)) && this.TryExtractGameSaveDescriptorFromFile(path, out gameSaveDescriptor, false))
				{
					gameSaveDescriptors.Add(gameSaveDescriptor);
				}
			}
		}
		return gameSaveDescriptors;
	}

	public GameSaveDescriptor GetMostRecentGameSaveDescritor()
	{
		return this.GetListOfGameSaveDescritors(true).OrderByDescending((GameSaveDescriptor gameSaveDescriptor) => gameSaveDescriptor.DateTime).FirstOrDefault();
	}

	/// <summary>
	/// The number that follows the highest of the files named "name N.xml" in the folder.
	/// </summary>
	public int ProcessIncremental(string path, string fileNameWithoutExtension)
	{
		int number = 0;
		if (Directory.Exists(path))
		{
			foreach (string file in Directory.GetFiles(path, fileNameWithoutExtension + " *.xml"))
			{
				int fileNumber;
				if (int.TryParse(Path.GetFileNameWithoutExtension(file).Substring(fileNameWithoutExtension.Length + 1), out fileNumber))
				{
					number = Math.Max(number, fileNumber);
				}
			}
		}
		return number + 1;
	}

	/// <summary>
	/// Saves the running game, to the file named or else in the saves folder (under its title, or
	/// as an autosave, numbered when incremental); a save kept in memory only is not written. The
	/// save becomes the current one.
	/// </summary>
	public IEnumerator SaveGameAsync(string title, string outputFilePath, GameSaveOptions gameSaveOptions = GameSaveOptions.None)
	{
		Game game = Services.GetService<IGameService>().Game as Game;
		if (outputFilePath == null)
		{
			string fileName = ((gameSaveOptions & GameSaveOptions.AutoSave) == GameSaveOptions.AutoSave) ? GameSaveOptions.AutoSave.ToString() : title;
			if ((gameSaveOptions & GameSaveOptions.Incremental) == GameSaveOptions.Incremental)
			{
				fileName = fileName + " " + this.ProcessIncremental(GameSerializationManager.SavesDirectory, fileName);
			}
			outputFilePath = Path.Combine(GameSerializationManager.SavesDirectory, fileName + ".xml");
		}
		if (this.GameSaving != null)
		{
			this.GameSaving(this, new GameSavingEventArgs(title, outputFilePath));
		}
		XDocument document = new XDocument();
		using (System.Xml.XmlWriter writer = document.CreateWriter())
		{
			writer.WriteStartElement("GameSave");
			writer.WriteAttributeString("Title", title);
			writer.WriteAttributeString("DateTime", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.RoundtripKind));
			writer.WriteStartElement("Game");
			game.WriteXml(new Cyrotor.Xml.XmlWriter(writer));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		if ((gameSaveOptions & GameSaveOptions.MemoryOnly) != GameSaveOptions.MemoryOnly)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFilePath)));
			document.Save(outputFilePath);
			Diagnostics.Log("[GameSerialization] Turn {0} saved to {1}.", game.Turn, outputFilePath);
		}
		this.GameSaveDescriptor = new GameSaveDescriptor(outputFilePath, document.Root);
		yield break;
	}

	/// <summary>
	/// Reads a save's descriptor from its file; a file that cannot be read, is not valid XML,
	/// holds no saved game or a game without each part that the game reads is refused, with a
	/// logged error.
	/// </summary>
	public bool TryExtractGameSaveDescriptorFromFile(string outputFilePath, out GameSaveDescriptor gameSaveDescriptor, bool makeCurrent = true)
	{
		gameSaveDescriptor = null;
		try
		{
			XElement gameSave = XDocument.Load(outputFilePath).Root;
			if (gameSave.Name != "GameSave" || gameSave.Element("Game") == null)
			{
				Diagnostics.LogError("[GameSerialization] {0} holds no saved game.", outputFilePath);
				return false;
			}
			string[] parts = gameSave.Element("Game").Elements().Select((XElement part) => part.Name.LocalName).ToArray();
			if (!parts.SequenceEqual(GameSerializationManager.GameParts))
			{
				Diagnostics.LogError("[GameSerialization] The game saved in {0} cannot be read: it holds {1}, not {2}.", outputFilePath, string.Join(" ", parts), string.Join(" ", GameSerializationManager.GameParts));
				return false;
			}
			gameSaveDescriptor = new GameSaveDescriptor(outputFilePath, gameSave);
		}
		catch (Exception exception) when (exception is XmlException || exception is IOException || exception is FormatException)
		{
			Diagnostics.LogError("[GameSerialization] Cannot read the save {0}: {1}", outputFilePath, exception.Message);
			return false;
		}
		if (makeCurrent)
		{
			this.GameSaveDescriptor = gameSaveDescriptor;
		}
		return true;
	}
}
