// A plain stand-in for the game's server, run in this process beside the game client: a game's
// server is not rebuilt here. It takes the clients' orders, checks each with its department's
// preprocessor and hands the accepted ones back to the clients; it runs the server's turn
// states, and the agencies' server per-turn methods, and tells the clients when a turn begins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Messaging;

/// <summary>
/// The game's server, in this process.
/// </summary>
public class GameServer : IGameServer
{
	private readonly FiniteStateMachine finiteStateMachine = new FiniteStateMachine();

	private readonly List<GameClient> clients = new List<GameClient>();

	private readonly Queue<byte[]> receivedMessages = new Queue<byte[]>();

	public GameServer(Game game)
	{
		this.Game = game;
		this.finiteStateMachine.RegisterInitialState(new GameServerState_WaitForClients(this));
		this.finiteStateMachine.RegisterState(new GameServerState_Turn_Begin(this));
		this.finiteStateMachine.RegisterState(new GameServerState_Turn_Main(this));
		this.finiteStateMachine.RegisterState(new GameServerState_Turn_Ended(this));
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

	/// <summary>
	/// Finds the handler of an order: the method of its department, named after the order
	/// without its "Order" prefix and ending with the suffix ("Preprocessor" on the server,
	/// "Processor" on the clients). The department is the first part of the order's path, an
	/// agency of the order's empire.
	/// </summary>
	public static MethodInfo FindOrderHandler(Game game, Order order, string suffix, out object target)
	{
		target = null;
		string[] path = ((string)order.Path).Split('/');
		Empire empire = game.GetEmpireByIndex<Empire>(order.EmpireIndex);
		if (empire == null || path.Length != 2)
		{
			return null;
		}
		target = empire.Agencies.FirstOrDefault((Cyrotor.Unity.Game.Agency agency) => agency.GetType().Name == path[0]);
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

	public void PostStateChange(Type type, params object[] parameters)
	{
		this.finiteStateMachine.PostStateChange(type, parameters);
	}

	/// <summary>
	/// A message that the server sends itself, as its own orders are.
	/// </summary>
	public void SendMessageToServer(ref Message message)
	{
		this.Receive(message.Pack());
	}

	public void SendMessageToClients(ref Message message)
	{
		byte[] bytes = message.Pack();
		foreach (GameClient client in this.clients)
		{
			client.Receive(bytes);
		}
	}

	public void Receive(byte[] bytes)
	{
		this.receivedMessages.Enqueue(bytes);
	}

	public void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null)
	{
		ticket = new Ticket(order);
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

	public void Disconnect()
	{
		this.clients.Clear();
		this.receivedMessages.Clear();
	}

	public void Dispose()
	{
		this.Disconnect();
	}

	/// <summary>
	/// Tells the clients to go to a state, at the game's turn.
	/// </summary>
	internal void PostClientStateChange(Type clientStateType)
	{
		Message message = new GameServerPostStateChangeMessage(clientStateType.Name, this.Game.Turn);
		this.SendMessageToClients(ref message);
	}

	private void Handle(byte[] bytes)
	{
		short messageID = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(bytes, 0));
		if (messageID == (short)GameClientMessageID.PostOrder)
		{
			GameClientPostOrderMessage message = new GameClientPostOrderMessage();
			message.Unpack(bytes);
			this.Preprocess(message.Order, message.TicketNumber);
		}
		else if (messageID == (short)GameClientMessageID.State)
		{
			GameClientStateMessage message = new GameClientStateMessage();
			message.Unpack(bytes);
			GameServerState state = this.CurrentState as GameServerState;
			if (state != null)
			{
				state.OnClientState(message.StateTypeName);
			}
		}
	}

	/// <summary>
	/// Checks an order with its department's preprocessor, and answers the clients: an accepted
	/// order goes back to them to be processed.
	/// </summary>
	private void Preprocess(Order order, int ticketNumber)
	{
		object target;
		MethodInfo preprocessor = GameServer.FindOrderHandler(this.Game, order, "Preprocessor", out target);
		PostOrderResponse response;
		if (preprocessor == null)
		{
			Diagnostics.LogWarning("[GameServer] No handler for order {0}.", order);
			response = PostOrderResponse.NoHandler;
		}
		else
		{
			response = (bool)preprocessor.Invoke(target, new object[] { order }) ? PostOrderResponse.Processed : PostOrderResponse.PreprocessHasFailed;
		}
		Message message = new GameServerPostOrderResponseMessage(order, ticketNumber, response);
		this.SendMessageToClients(ref message);
	}

	private void FiniteStateMachine_StateChange(object sender, FiniteStateChangeEventArgs e)
	{
		if (this.StateChange != null)
		{
			this.StateChange(this, e);
		}
	}
}
