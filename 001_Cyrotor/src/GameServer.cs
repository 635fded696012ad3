// A plain stand-in for the game's server, run in this process beside the game client: a game's
// server is not rebuilt here. It takes the clients' orders, checks each with its department's
// preprocessor and hands the accepted ones back to the clients; it hands their chat messages on;
// it runs the server's turn states, and the agencies' server per-turn methods, and tells the
// clients when a turn begins; it fights the encounters' battles, in their plainest form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Messaging;

/// <summary>
/// The game's server, in this process.
/// </summary>
public class GameServer : GameInterface, IGameServer
{
	private readonly List<GameClient> clients = new List<GameClient>();

	public GameServer(Game game) : base(game)
	{
		base.FiniteStateMachine.RegisterInitialState(new GameServerState_WaitForClients(this));
		base.FiniteStateMachine.RegisterState(new GameServerState_Turn_Begin(this));
		base.FiniteStateMachine.RegisterState(new GameServerState_Turn_Main(this));
		base.FiniteStateMachine.RegisterState(new GameServerState_Turn_Ended(this));
	}

	/// <summary>
	/// Finds the handler of an order: the method of its department, named after the order
	/// without its "Order" prefix and ending with the suffix ("Preprocessor" on the server,
	/// "Processor" on the clients). The department is the first part of the order's path, an
	/// agency of the order's empire; "GameServer" names the game's server and clients themselves.
	/// </summary>
	public static MethodInfo FindOrderHandler(GameInterface gameInterface, Order order, string suffix, out object target)
	{
		target = null;
		string[] path = ((string)order.Path).Split('/');
		Empire empire = gameInterface.Game.GetEmpireByIndex<Empire>(order.EmpireIndex);
		if (path.Length != 2)
		{
			return null;
		}
		if (path[0] == "GameServer")
		{
			target = gameInterface;
		}
		else if (empire != null)
		{
			target = empire.Agencies.FirstOrDefault((Cyrotor.Unity.Game.Agency agency) => agency.GetType().Name == path[0]);
		}
		if (target == null)
		{
			return null;
		}
		string name = order.GetType().Name;
		name = (name.StartsWith("Order", StringComparison.Ordinal) ? name.Substring("Order".Length) : name) + suffix;
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new Type[] { order.GetType() }, null);
			if (method != null)
			{
				return method;
			}
		}
		return null;
	}

	public void Connect(GameClient client)
	{
		this.clients.Add(client);
	}

	/// <summary>
	/// A message that the server sends itself, as its own orders are.
	/// </summary>
	public override void SendMessageToServer(ref Message message)
	{
		base.Receive(message.Pack());
	}

	public void SendMessageToClients(ref Message message)
	{
		byte[] bytes = message.Pack();
		foreach (GameClient client in this.clients)
		{
			client.Receive(bytes);
		}
	}

	public override void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null)
	{
		ticket = new Ticket(order);
	}

	public void Disconnect()
	{
		this.clients.Clear();
	}

	public override void Dispose()
	{
		this.Disconnect();
		base.Dispose();
	}

	/// <summary>
	/// Tells the clients to go to a state, at the game's turn.
	/// </summary>
	internal void PostClientStateChange(Type clientStateType)
	{
		Message message = new GameServerPostStateChangeMessage(clientStateType.Name, base.Game.Turn);
		this.SendMessageToClients(ref message);
	}

	protected override void Handle(byte[] bytes)
	{
		short messageID = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(bytes, 0));
		if (messageID == (short)GameClientMessageID.PostOrder)
		{
			GameClientPostOrderMessage message = new GameClientPostOrderMessage();
			message.Unpack(bytes);
			this.Preprocess(message.Order, message.TicketNumber);
		}
		else if (messageID == (short)GameClientMessageID.Chat)
		{
			GameClientChatMessage message = new GameClientChatMessage();
			message.Unpack(bytes);
			this.RelayChatMessage(message);
		}
		else if (messageID == (short)GameClientMessageID.State)
		{
			GameClientStateMessage message = new GameClientStateMessage();
			message.Unpack(bytes);
			GameServerState state = base.CurrentState as GameServerState;
			if (state != null)
			{
				state.OnClientState(message.StateTypeName);
			}
		}
	}

	/// <summary>
	/// An encounter opens between garrisons of the game that are in no other: the server holds
	/// its battle, and begins it.
	/// </summary>
	private bool CreateEncounterPreprocessor(OrderCreateEncounter order)
	{
		return this.OpenBattle(order, GameEntityGUID.Zero);
	}

	/// <summary>
	/// The city's militia joins the assault beside its defender.
	/// </summary>
	private bool CreateCityAssaultEncounterPreprocessor(OrderCreateCityAssaultEncounter order)
	{
		return this.OpenBattle(order, order.MilitiaGUID);
	}

	private bool OpenBattle(OrderCreateEncounter order, GameEntityGUID militiaGUID)
	{
		IGameEntityRepositoryService gameEntityRepositoryService = base.Game.Services.GetService<IGameEntityRepositoryService>();
		IGarrison attacker;
		IGarrison defender;
		if (!gameEntityRepositoryService.TryGetValue<IGarrison>(order.AttackerGUID, out attacker) || !gameEntityRepositoryService.TryGetValue<IGarrison>(order.DefenderGUID, out defender))
		{
			Diagnostics.LogWarning("[GameServer] The contenders of the encounter {0:X8} are not referenced.", order.EncounterGUID);
			return false;
		}
		List<IGarrison> garrisons = new List<IGarrison> { attacker, defender };
		IGarrison militia;
		if (gameEntityRepositoryService.TryGetValue<IGarrison>(militiaGUID, out militia))
		{
			garrisons.Add(militia);
		}
		if (garrisons.Any((IGarrison garrison) => garrison.IsInEncounter))
		{
			Diagnostics.LogWarning("[GameServer] A contender of the encounter {0:X8} is already in combat.", order.EncounterGUID);
			return false;
		}
		BattleEncounter battleEncounter = new BattleEncounter(order.EncounterGUID, garrisons, base.Game.Services.GetService<IWorldPositionningService>());
		base.Game.Services.GetService<IBattleEncounterRepositoryService>().Register(battleEncounter);
		this.PostOrder(new OrderBeginEncounter(order.EncounterGUID));
		return true;
	}

	/// <summary>
	/// A kaiju's army that goes to settle is moved by its empire's transportation.
	/// </summary>
	private bool GoToAndSettleKaijuPreprocessor(OrderGoToAndSettleKaiju order)
	{
		Empire empire = base.Game.GetEmpireByIndex<Empire>(order.EmpireIndex);
		return empire != null && empire.GetAgency<DepartmentOfTransportation>().GoToAndSettleKaijuPreprocessor(order);
	}

	/// <summary>
	/// The units of the battle are deployed.
	/// </summary>
	private bool BeginEncounterPreprocessor(OrderBeginEncounter order)
	{
		BattleEncounter battleEncounter;
		if (!base.Game.Services.GetService<IBattleEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out battleEncounter))
		{
			return false;
		}
		foreach (BattleSimulationUnit unit in battleEncounter.BattleController.BattleSimulation.BattleSimulationUnits)
		{
			order.DeploymentPositions.Add(unit.Unit.GUID, unit.Position);
		}
		return true;
	}

	/// <summary>
	/// Once every contender is ready, the battle goes on: its next round is fought, or it ends.
	/// </summary>
	private bool ChangeContenderStatePreprocessor(OrderChangeContenderState order)
	{
		BattleEncounter battleEncounter;
		if (!this.TryGetContenderBattle(order, out battleEncounter) || !battleEncounter.BattleController.SetContenderState(order.ContenderGUID, order.ContenderState))
		{
			return false;
		}
		if (battleEncounter.BattleController.IsEveryContenderInState(order.ContenderState))
		{
			this.PostOrder(battleEncounter.BattleController.BattleSimulation.IsOver ? (Order)new OrderEndEncounter(order.EncounterGUID) : new OrderEncounterRoundUpdate(order.EncounterGUID));
		}
		return true;
	}

	private bool EncounterRoundUpdatePreprocessor(OrderEncounterRoundUpdate order)
	{
		BattleEncounter battleEncounter;
		if (!base.Game.Services.GetService<IBattleEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out battleEncounter))
		{
			return false;
		}
		battleEncounter.BattleController.ExecuteRound(order);
		return true;
	}

	/// <summary>
	/// The battle is over: each contender's result goes to the clients, and the server lets the
	/// battle go.
	/// </summary>
	private bool EndEncounterPreprocessor(OrderEndEncounter order)
	{
		IBattleEncounterRepositoryService battleEncounterRepositoryService = base.Game.Services.GetService<IBattleEncounterRepositoryService>();
		BattleEncounter battleEncounter;
		if (!battleEncounterRepositoryService.TryGetValue(order.EncounterGUID, out battleEncounter))
		{
			return false;
		}
		foreach (IGarrison garrison in battleEncounter.Garrisons)
		{
			order.EncounterResults.Add(garrison.GUID, battleEncounter.BattleController.BattleSimulation.GetEncounterResult(garrison.GUID));
		}
		battleEncounterRepositoryService.Unregister(battleEncounter);
		return true;
	}

	private bool SelectBattleActionPreprocessor(OrderSelectBattleAction order)
	{
		BattleEncounter battleEncounter;
		return this.TryGetContenderBattle(order, out battleEncounter) && battleEncounter.BattleController.BattleSimulation.SelectBattleAction(order.ContenderGUID, order.BattleActionName);
	}

	private bool ChangeTargetingStrategyPreprocessor(OrderChangeTargetingStrategy order)
	{
		BattleEncounter battleEncounter;
		return this.TryGetContenderBattle(order, out battleEncounter) && battleEncounter.BattleController.BattleSimulation.SetTargetingStrategy(order.ContenderGUID, order.TargetingStrategy);
	}

	/// <summary>
	/// Finds the battle of an order that an empire gives for its contender.
	/// </summary>
	private bool TryGetContenderBattle(OrderContender order, out BattleEncounter battleEncounter)
	{
		return base.Game.Services.GetService<IBattleEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out battleEncounter) && battleEncounter.Garrisons.Any((IGarrison garrison) => garrison.GUID == order.ContenderGUID && garrison.Empire.Index == order.EmpireIndex);
	}

	/// <summary>
	/// The server gives an order of its own.
	/// </summary>
	private void PostOrder(Order order)
	{
		IPlayerControllerRepositoryControl playerControllerRepositoryControl = base.Game.Services.GetService<IPlayerControllerRepositoryService>() as IPlayerControllerRepositoryControl;
		playerControllerRepositoryControl.GetPlayerControllerById("server").PostOrder(order);
	}

	/// <summary>
	/// Hands a chat message on to the clients of its players: a global or server message to all,
	/// a whisper to its sender and its receiver, an empire message to its sender and the players
	/// of the receiver's empire.
	/// </summary>
	private void RelayChatMessage(GameClientChatMessage chatMessage)
	{
		IPlayerRepositoryService playerRepositoryService = base.Game.Services.GetService<IPlayerRepositoryService>();
		List<SteamID> recipients = new List<SteamID> { chatMessage.From, chatMessage.To };
		Player receiver = playerRepositoryService.GetPlayerBySteamID(chatMessage.To);
		if (chatMessage.Type == ChatMessageType.Empire && receiver != null)
		{
			recipients.AddRange(playerRepositoryService.GetPlayersByEmpireIndex(receiver.Empire.Index).Select((Player player) => player.SteamID));
		}
		bool toAll = chatMessage.Type == ChatMessageType.Global || chatMessage.Type == ChatMessageType.Server;
		byte[] bytes = new GameServerChatMessage(new ChatMessageDescriptor(chatMessage.Type, chatMessage.From, chatMessage.To, chatMessage.Text)).Pack();
		foreach (GameClient client in this.clients.Where((GameClient client) => toAll || recipients.Contains(client.SteamIDUser)))
		{
			client.Receive(bytes);
		}
	}

	/// <summary>
	/// Checks an order with its department's preprocessor, and answers the clients: an accepted
	/// order goes back to them to be processed.
	/// </summary>
	private void Preprocess(Order order, int ticketNumber)
	{
		object target;
		MethodInfo preprocessor = GameServer.FindOrderHandler(this, order, "Preprocessor", out target);
		PostOrderResponse response;
		if (preprocessor == null)
		{
			Diagnostics.LogWarning("[GameServer] No department takes the order {0} (path {1}): it is refused.", order, order.Path);
			response = PostOrderResponse.NoHandler;
		}
		else
		{
			response = (bool)preprocessor.Invoke(target, new object[] { order }) ? PostOrderResponse.Processed : PostOrderResponse.PreprocessHasFailed;
		}
		Message message = new GameServerPostOrderResponseMessage(order, ticketNumber, response);
		this.SendMessageToClients(ref message);
	}
}
