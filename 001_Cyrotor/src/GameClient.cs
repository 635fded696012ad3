using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Messaging;

/// <summary>
/// The game's client: it launches the game, runs the client's turn states and sends the
/// players' orders to the server; the orders the server accepts come back and are processed by
/// their department. Its chat commands send the player's chat messages, and the messages the
/// server hands on are raised.
/// </summary>
public class GameClient : GameInterface, IGameClient
{
	private readonly Dictionary<int, KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>> tickets = new Dictionary<int, KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>>();

	private readonly Command[] chatCommands;

	/// <summary>
	/// Raised when a chat message comes from the server.
	/// </summary>
	public event EventHandler<ChatMessageDescriptor> OnChatMessageReceived;

	/// <summary>
	/// Connects to the server and launches the game described by the settings.
	/// </summary>
	public GameClient(GameServer gameServer, GameSettings settings) : base(gameServer.Game)
	{
		this.GameServer = gameServer;
		this.Settings = settings;
		gameServer.Connect(this);
		base.FiniteStateMachine.RegisterInitialState(new GameClientState_LaunchGame(this));
		base.FiniteStateMachine.RegisterState(new GameClientState_Turn_Begin(this));
		base.FiniteStateMachine.RegisterState(new GameClientState_Turn_Main(this));
		base.FiniteStateMachine.RegisterState(new GameClientState_Turn_End(this));
		this.chatCommands = new Command[]
		{
			new Command("/w", (string[] arguments) => this.SendChatMessage(ChatMessageType.Player, arguments)),
			new Command("/e", (string[] arguments) => this.SendChatMessage(ChatMessageType.Empire, arguments))
		};
		// A chat command that another client of this process has registered stays its own.
		ICommandService commandService = Services.GetService<ICommandService>();
		if (commandService != null)
		{
			foreach (Command command in this.chatCommands.Where((Command chatCommand) => !commandService.Commands.Any((Command registered) => registered.Name == chatCommand.Name)))
			{
				commandService.RegisterCommand(command);
			}
		}
	}

	public GameSettings Settings { get; private set; }

	public GameServer GameServer { get; private set; }

	public override void SendMessageToServer(ref Message message)
	{
		this.GameServer.Receive(message.Pack());
	}

	/// <summary>
	/// Follows an order: its ticket is raised when the server's answer comes back.
	/// </summary>
	public override void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null)
	{
		ticket = new Ticket(order);
		this.tickets[ticket.Number] = new KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>(ticket, eventHandler);
	}

	public void Disconnect(GameDisconnectionReason reason = GameDisconnectionReason.Default, int errorCode = 0)
	{
		Diagnostics.Log("[GameClient] Disconnected ({0}).", reason);
		this.tickets.Clear();
	}

	public override void Dispose()
	{
		ICommandService commandService = Services.GetService<ICommandService>();
		if (commandService != null)
		{
			foreach (Command command in this.chatCommands)
			{
				commandService.UnregisterCommand(command);
			}
		}
		this.Disconnect(GameDisconnectionReason.Default, 0);
		base.Dispose();
	}

	protected override void Handle(byte[] bytes)
	{
		short messageID = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(bytes, 0));
		if (messageID == (short)GameServerMessageID.PostOrderResponse)
		{
			GameServerPostOrderResponseMessage message = new GameServerPostOrderResponseMessage();
			message.Unpack(bytes);
			this.Process(message);
		}
		else if (messageID == (short)GameServerMessageID.Chat)
		{
			GameServerChatMessage message = new GameServerChatMessage();
			message.Unpack(bytes);
			if (this.OnChatMessageReceived != null)
			{
				this.OnChatMessageReceived(this, message.Descriptor);
			}
		}
		else if (messageID == (short)GameServerMessageID.PostStateChange)
		{
			GameServerPostStateChangeMessage message = new GameServerPostStateChangeMessage();
			message.Unpack(bytes);
			base.Game.Turn = message.Turn;
			base.PostStateChange(typeof(GameClient).Assembly.GetType(message.StateTypeName, true));
		}
	}

	protected override void OnStateChange(FiniteStateChangeEventArgs e)
	{
		IEndTurnControl endTurnControl = base.Game.Services.GetService<IEndTurnService>() as IEndTurnControl;
		if (endTurnControl != null && e.NewState is GameClientState)
		{
			endTurnControl.NotifyOnGameClientStateChange((GameClientState)e.NewState);
		}
		base.OnStateChange(e);
	}

	/// <summary>
	/// The chat commands: "/w name text" whispers to the player of that name, "/e name text"
	/// writes to that player's empire. It prints nothing, unless no player has the name.
	/// </summary>
	private string SendChatMessage(ChatMessageType type, string[] arguments)
	{
		IPlayerRepositoryService playerRepositoryService = base.Game.Services.GetService<IPlayerRepositoryService>();
		Player receiver = (playerRepositoryService == null || arguments.Length == 0) ? null : playerRepositoryService.FirstOrDefault((Player player) => string.Equals(player.LocalizedName, arguments[0], StringComparison.OrdinalIgnoreCase));
		if (receiver == null)
		{
			return AgeLocalizer.Instance.LocalizeString("%ChatMessageUnknownPlayer").Replace("$Name", (arguments.Length == 0) ? string.Empty : arguments[0]);
		}
		Message message = new GameClientChatMessage(type, string.Join(" ", arguments.Skip(1)))
		{
			To = receiver.SteamID
		};
		this.SendMessageToServer(ref message);
		return string.Empty;
	}

	private void CreateEncounterProcessor(OrderCreateEncounter order)
	{
		this.OpenEncounter(order, order.AttackerGUID, order.DefenderGUID);
	}

	/// <summary>
	/// The city's militia joins the assault beside its defender.
	/// </summary>
	private void CreateCityAssaultEncounterProcessor(OrderCreateCityAssaultEncounter order)
	{
		this.OpenEncounter(order, order.AttackerGUID, order.DefenderGUID, order.MilitiaGUID);
	}

	/// <summary>
	/// Opens an encounter: the repository holds it while its contenders join and it is set up;
	/// the server fights its battle.
	/// </summary>
	private void OpenEncounter(OrderCreateEncounter order, params GameEntityGUID[] garrisonGUIDs)
	{
		IGameEntityRepositoryService gameEntityRepositoryService = base.Game.Services.GetService<IGameEntityRepositoryService>();
		IEncounterRepositoryService encounterRepositoryService = base.Game.Services.GetService<IEncounterRepositoryService>();
		Encounter encounter = new Encounter(order.EncounterGUID);
		encounter.EncounterStateChange += this.Encounter_EncounterStateChange;
		encounterRepositoryService.Register(encounter);
		foreach (GameEntityGUID garrisonGUID in garrisonGUIDs)
		{
			IGarrison garrison;
			if (gameEntityRepositoryService.TryGetValue<IGarrison>(garrisonGUID, out garrison))
			{
				encounter.Join(garrison);
			}
		}
		encounter.SetEncounterState(EncounterState.Setup);
	}

	private void GoToAndSettleKaijuProcessor(OrderGoToAndSettleKaiju order)
	{
		base.Game.GetEmpireByIndex<Empire>(order.EmpireIndex).GetAgency<DepartmentOfTransportation>().GoToAndSettleKaijuProcessor(order);
	}

	/// <summary>
	/// The units are deployed; the contenders tell the server that they are ready for the battle.
	/// </summary>
	private void BeginEncounterProcessor(OrderBeginEncounter order)
	{
		Encounter encounter;
		if (base.Game.Services.GetService<IEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out encounter))
		{
			encounter.Begin(order);
			this.PostContenderStates(encounter, ContenderState.ReadyForBattle);
		}
	}

	private void EncounterRoundUpdateProcessor(OrderEncounterRoundUpdate order)
	{
		Encounter encounter;
		if (base.Game.Services.GetService<IEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out encounter))
		{
			encounter.ReportRound(order);
			this.PostContenderStates(encounter, ContenderState.ReadyForNextRound);
		}
	}

	/// <summary>
	/// The encounter ends; the repository lets it go.
	/// </summary>
	private void EndEncounterProcessor(OrderEndEncounter order)
	{
		IEncounterRepositoryService encounterRepositoryService = base.Game.Services.GetService<IEncounterRepositoryService>();
		Encounter encounter;
		if (encounterRepositoryService.TryGetValue(order.EncounterGUID, out encounter))
		{
			encounter.End(order);
			encounterRepositoryService.Unregister(encounter);
			encounter.Dispose();
			encounterRepositoryService.OnEncounterDisposed(encounter.GUID);
		}
	}

	private void SelectBattleActionProcessor(OrderSelectBattleAction order)
	{
		Contender contender = this.GetContender(order);
		if (contender != null)
		{
			contender.SetBattleActionUserState(order.BattleActionName, BattleAction.State.Selected);
		}
	}

	private void ChangeTargetingStrategyProcessor(OrderChangeTargetingStrategy order)
	{
		Contender contender = this.GetContender(order);
		if (contender != null)
		{
			contender.TargetingStrategy = order.TargetingStrategy;
		}
	}

	private Contender GetContender(OrderContender order)
	{
		Encounter encounter;
		base.Game.Services.GetService<IEncounterRepositoryService>().TryGetValue(order.EncounterGUID, out encounter);
		return (encounter == null) ? null : encounter.Contenders.FirstOrDefault((Contender contender) => contender.GUID == order.ContenderGUID);
	}

	/// <summary>
	/// Each contender's empire tells the server of the contender's state.
	/// </summary>
	private void PostContenderStates(Encounter encounter, ContenderState contenderState)
	{
		foreach (Contender contender in encounter.Contenders)
		{
			Empire empire = contender.Garrison.Empire;
			empire.PlayerControllers.Client.PostOrder(new OrderChangeContenderState(empire.Index, encounter.GUID, contender.GUID, contenderState));
		}
	}

	/// <summary>
	/// Tells the empires of an encounter's garrisons of its states: its beginning, each state and
	/// its end.
	/// </summary>
	private void Encounter_EncounterStateChange(object sender, EncounterStateChangeEventArgs e)
	{
		IEventService eventService = Services.GetService<IEventService>();
		foreach (Empire empire in e.Encounter.Garrisons.Select((IGarrison garrison) => garrison.Empire).Distinct())
		{
			if (e.EncounterState == EncounterState.Setup)
			{
				eventService.Notify(new EventEncounterBegun(empire, e));
			}
			eventService.Notify(new EventEncounterStateChange(empire, e));
			if (e.EncounterState == EncounterState.BattleHasEnded)
			{
				eventService.Notify(new EventEncounterEnded(empire, e));
			}
		}
	}

	/// <summary>
	/// Processes an order that the server accepted, with its department's processor, and raises
	/// its ticket.
	/// </summary>
	private void Process(GameServerPostOrderResponseMessage message)
	{
		if (message.Response == PostOrderResponse.Processed)
		{
			object target;
			MethodInfo processor = GameServer.FindOrderHandler(this, message.Order, "Processor", out target);
			if (processor != null)
			{
				processor.Invoke(target, new object[] { message.Order });
			}
		}
		KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>> ticket;
		if (this.tickets.TryGetValue(message.TicketNumber, out ticket))
		{
			this.tickets.Remove(message.TicketNumber);
			ticket.Key.Raise(message.Response);
			if (ticket.Value != null)
			{
				ticket.Value(this, new TicketRaisedEventArgs(ticket.Key));
			}
		}
	}
}
