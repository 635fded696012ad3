using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Launches the game: its world, its services (the AI's among them) and empires, the player
/// controllers that give each empire's orders, and the players; then has the scene show the world
/// view, and, once the view shows the world, the GUI its world screen; and tells the server that
/// the game is launched. When the settings name
/// a save that can be read, the game is loaded from it instead of the world file.
/// </summary>
public class GameClientState_LaunchGame : GameClientState
{
	public GameClientState_LaunchGame(GameClient gameClient) : base(gameClient)
	{
	}

	public override IEnumerator Begin(params object[] parameters)
	{
		Game game = base.GameClient.Game;
		GameManager gameManager = Services.GetService<IGameService>() as GameManager;
		gameManager.Game = game;
		PlayerControllerRepository playerControllerRepository = new PlayerControllerRepository();
		PlayerRepository playerRepository = new PlayerRepository();
		GameAncillary[] ancillaries = new GameAncillary[]
		{
			new GameEntityRepository(),
			new WorldPositionning(),
			new PathfindingManager(),
			new EncounterRepository(),
			new BattleEncounterRepository(),
			new TradeManager(),
			new FastTravelNodeRepository(),
			playerControllerRepository,
			playerRepository,
			new EndTurnService(base.GameClient),
			new AIScheduler(game),
			new SeasonManager(),
			new OrbManager(),
			new MapBoostManager(),
			new VisibilityManager(),
			new RegionalEffectsManager(),
			new KaijuTechsManager(),
			new DiplomacyManager(),
			new CooldownManager(),
			new QuestManager(),
			new GameSerializationManager(),
			new GuiNotificationManager()
		};
		GameSaveDescriptor gameSaveDescriptor = null;
		string gameSaveFilePath = base.GameClient.Settings.GameSaveFilePath;
		if (gameSaveFilePath != null && ancillaries.OfType<GameSerializationManager>().Single().TryExtractGameSaveDescriptorFromFile(gameSaveFilePath, out gameSaveDescriptor, true))
		{
			Diagnostics.Log("[GameClient] Loading the game saved at turn {0} in {1}.", gameSaveDescriptor.Turn, Path.GetFileName(gameSaveFilePath));
			yield return game.Load(gameSaveDescriptor, ancillaries);
		}
		else
		{
			Diagnostics.Log("[GameClient] Launching the game on {0}.", Path.GetFileName(base.GameClient.Settings.WorldFilePath));
			yield return game.Launch(XDocument.Load(base.GameClient.Settings.WorldFilePath).Root, base.GameClient.Settings.EmpireCount, ancillaries);
		}
		foreach (Empire empire in game.Empires)
		{
			empire.IsControlledByAI = base.GameClient.Settings.EmpiresControlledByAI.Contains(empire.Index);
			empire.PlayerControllers.Client = new PlayerController("client#" + empire.Index, empire, base.GameClient);
			empire.PlayerControllers.Server = new PlayerController("server", empire, base.GameClient.GameServer);
			playerControllerRepository.Register(empire.PlayerControllers.Client);
			// The player of this client is its Steam user; an AI player has no Steam account, and
			// goes by an id of its own out of Steam's universes: its empire's number. Each is named
			// after its empire's number.
			if (empire is MajorEmpire)
			{
				SteamID steamID = empire.IsControlledByAI ? new SteamID((ulong)empire.Index + 1UL) : base.GameClient.SteamIDUser;
				playerRepository.Register(new Player(empire, steamID, (empire.IsControlledByAI ? "AI" : "Player") + (empire.Index + 1)));
			}
		}
		playerControllerRepository.Register(game.Empires[0].PlayerControllers.Server);
		Empire player = game.Empires.FirstOrDefault((Empire empire) => !empire.IsControlledByAI);
		if (player != null)
		{
			playerControllerRepository.SetActivePlayerController(player.PlayerControllers.Client);
		}
		IViewService viewService = Services.GetService<IViewService>();
		if (viewService != null)
		{
			viewService.PostViewChange(typeof(WorldView));
			WorldView worldView = null;
			while (worldView == null || worldView.CurrentWorldViewTechnique == null || !worldView.CurrentWorldViewTechnique.IsLoaded)
			{
				yield return null;
				worldView = viewService.FindByType(typeof(WorldView)) as WorldView;
			}
			Services.GetService<IGuiService>().Show(typeof(GameWorldScreen));
		}
		Cyrotor.Unity.Messaging.Message message = new GameClientStateMessage(typeof(GameClientState_LaunchGame).Name);
		base.GameClient.SendMessageToServer(ref message);
	}
}
