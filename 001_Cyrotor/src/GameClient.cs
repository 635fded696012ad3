using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Messaging;

/// <summary>
/// The game's client: it launches the game, runs the client's turn states and sends the
/// players' orders to the server; the orders the server accepts come back and are processed by
/// their department.
/// </summary>
public class GameClient : IGameClient
{
	private readonly FiniteStateMachine finiteStateMachine = new FiniteStateMachine();

	private readonly Queue<byte[]> receivedMessages = new Queue<byte[]>();

	private readonly Dictionary<int, KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>> tickets = new Dictionary<int, KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>>();

	private readonly GameServer gameServer;

	/// <summary>
	/// Connects to the server and launches the game described by the settings.
	/// </summary>
	public GameClient(GameServer gameServer, GameSettings settings)
	{
		this.gameServer = gameServer;
		this.Game = gameServer.Game;
		this.Settings = settings;
		gameServer.Connect(this);
		this.finiteStateMachine.RegisterInitialState(new GameClientState_LaunchGame(this));
		this.finiteStateMachine.RegisterState(new GameClientState_Turn_Begin(this));
		this.finiteStateMachine.RegisterState(new GameClientState_Turn_Main(this));
		this.finiteStateMachine.RegisterState(new GameClientState_Turn_End(this));
		this.finiteStateMachine.StateChange += this.FiniteStateMachine_StateChange;
	}

	public event EventHandler<FiniteStateChangeEventArgs> StateChange;

	public FiniteState CurrentState
	{
		get
		{
			return this.finiteStateMachine.CurrentState;
		}
	}

	public SteamID SteamIDUser
	{
		get
		{
			return (SteamAPI.SteamUser == null) ? default(SteamID) : SteamAPI.SteamUser.SteamID;
		}
	}

	public Game Game { get; private set; }

	public GameSettings Settings { get; private set; }

	public GameServer GameServer
	{
		get
		{
			return this.gameServer;
		}
	}

	public void PostStateChange(Type type, params object[] parameters)
	{
		this.finiteStateMachine.PostStateChange(type, parameters);
	}

	public void SendMessageToServer(ref Message message)
	{
		this.gameServer.Receive(message.Pack());
	}

	public void Receive(byte[] bytes)
	{
		this.receivedMessages.Enqueue(bytes);
	}

	/// <summary>
	/// Follows an order: its ticket is raised when the server's answer comes back.
	/// </summary>
	public void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null)
	{
		ticket = new Ticket(order);
		this.tickets[ticket.Number] = new KeyValuePair<Ticket, EventHandler<TicketRaisedEventArgs>>(ticket, eventHandler);
	}

	/// <summary>
	/// Handles the messages received since the last update, then steps the turn states.
	/// </summary>
	public void Update()
	{
		while (this.receivedMessages.Count > 0)
		{
			this.Handle(this.receivedMessages.Dequeue());
		}
		this.finiteStateMachine.Update();
	}

	public void Disconnect(GameDisconnectionReason reason = GameDisconnectionReason.Default, int errorCode = 0)
	{
		Diagnostics.Log("[GameClient] Disconnected ({0}).", reason);
		this.receivedMessages.Clear();
		this.tickets.Clear();
	}

	public void Dispose()
	{
		this.Disconnect(GameDisconnectionReason.Default, 0);
	}

	private void Handle(byte[] bytes)
	{
		short messageID = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(bytes, 0));
		if (messageID == (short)GameServerMessageID.PostOrderResponse)
		{
			GameServerPostOrderResponseMessage message = new GameServerPostOrderResponseMessage();
			message.Unpack(bytes);
			this.Process(message);
		}
		else if (messageID == (short)GameServerMessageID.PostStateChange)
		{
			GameServerPostStateChangeMessage message = new GameServerPostStateChangeMessage();
			message.Unpack(bytes);
			this.Game.Turn = message.Turn;
			this.PostStateChange(typeof(GameClient).Assembly.GetType(message.StateTypeName, true));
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
			MethodInfo processor = GameServer.FindOrderHandler(this.Game, message.Order, "Processor", out target);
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

	private void FiniteStateMachine_StateChange(object sender, FiniteStateChangeEventArgs e)
	{
		IEndTurnControl endTurnControl = this.Game.Services.GetService<IEndTurnService>() as IEndTurnControl;
		if (endTurnControl != null && e.NewState is GameClientState)
		{
			endTurnControl.NotifyOnGameClientStateChange((GameClientState)e.NewState);
		}
		if (this.StateChange != null)
		{
			this.StateChange(this, e);
		}
	}
}
