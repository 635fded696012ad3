using System;
using System.Collections;
using System.IO;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The lobby, where a game is set up and launched, then played: the command line may set the
/// number of empires (--empires=N, 2 by default), which ones the AI plays (--ai=1,2; all but
/// the first by default) and the number of turns (--turns=N, 3 by default), name a save to load
/// instead of the world file (--load=FILE) and a file to save the game to once its turns are
/// played (--save=FILE). The player ends each turn as soon as it can; after the last one the
/// application quits.
/// </summary>
public class RuntimeState_Lobby : FiniteState
{
	private GameServer gameServer;

	private GameClient gameClient;

	private int turns;

	private string saveFilePath;

	public GameClient GameClient
	{
		get
		{
			return this.gameClient;
		}
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		Diagnostics.Log("[Runtime] In the lobby.");
		string[] arguments = Environment.GetCommandLineArgs();
		int empireCount = int.Parse(RuntimeState_Lobby.GetOption(arguments, "--empires=", "2"));
		string defaultAI = string.Join(",", Enumerable.Range(1, Math.Max(0, empireCount - 1)));
		int[] empiresControlledByAI = RuntimeState_Lobby.GetOption(arguments, "--ai=", defaultAI).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		this.turns = int.Parse(RuntimeState_Lobby.GetOption(arguments, "--turns=", "3"));
		this.saveFilePath = RuntimeState_Lobby.GetOption(arguments, "--save=", null);
		GameSettings settings = new GameSettings(Path.Combine(UnityEngine.Application.dataPath, "World.xml"), empireCount, empiresControlledByAI, RuntimeState_Lobby.GetOption(arguments, "--load=", null));
		Diagnostics.Log("[Runtime] Launching a game of {0} empires for {1} turns.", empireCount, this.turns);
		this.gameServer = new GameServer(new Game());
		this.gameClient = new GameClient(this.gameServer, settings);
		Services.GetService<Cyrotor.Unity.Session.ISessionService>().OpenSession(new Session(this.gameServer, this.gameClient));
		yield break;
	}

	/// <summary>
	/// Runs the game's server and client a frame at a time; the player ends each turn.
	/// </summary>
	public override IEnumerator Run()
	{
		while (true)
		{
			this.gameServer.Update();
			this.gameClient.Update();
			if (this.gameClient.CurrentState is GameClientState_Turn_Main)
			{
				if (this.gameClient.Game.Turn >= this.turns)
				{
					break;
				}
				this.gameClient.Game.Services.GetService<IEndTurnService>().TryToEndTurn();
			}
			yield return null;
		}
		Diagnostics.Log("[Runtime] The game played its {0} turns.", this.turns);
		if (this.saveFilePath != null)
		{
			yield return this.gameClient.Game.Services.GetService<IGameSerializationService>().SaveGameAsync("Turn " + this.gameClient.Game.Turn, this.saveFilePath, GameSaveOptions.None);
		}
		UnityEngine.Application.Quit();
	}

	private static string GetOption(string[] arguments, string prefix, string defaultValue)
	{
		string argument = arguments.FirstOrDefault((string item) => item.StartsWith(prefix, StringComparison.Ordinal));
		return (argument == null) ? defaultValue : argument.Substring(prefix.Length);
	}
}
