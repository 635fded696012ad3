using System;
using System.Collections.Generic;
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Messaging;

/// <summary>
/// Base of the game's client and server: a state machine of game states, and the messages
/// received since the last update, handled at the next.
/// </summary>
public abstract class GameInterface : IGameInterface
{
	private readonly FiniteStateMachine finiteStateMachine = new FiniteStateMachine();

	private readonly Queue<byte[]> receivedMessages = new Queue<byte[]>();

	protected GameInterface(Game game)
	{
		this.Game = game;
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

	protected FiniteStateMachine FiniteStateMachine
	{
		get
		{
			return this.finiteStateMachine;
		}
	}

	public void PostStateChange(Type type, params object[] parameters)
	{
		this.finiteStateMachine.PostStateChange(type, parameters);
	}

	public void Receive(byte[] bytes)
	{
		this.receivedMessages.Enqueue(bytes);
	}

	public abstract void SendMessageToServer(ref Message message);

	public abstract void Trace(Order order, out Ticket ticket, EventHandler<TicketRaisedEventArgs> eventHandler = null);

	/// <summary>
	/// Handles the messages received since the last update, then steps the states.
	/// </summary>
	public void Update()
	{
		while (this.receivedMessages.Count > 0)
		{
			this.Handle(this.receivedMessages.Dequeue());
		}
		this.finiteStateMachine.Update();
	}

	public virtual void Dispose()
	{
		this.receivedMessages.Clear();
	}

	protected abstract void Handle(byte[] bytes);

	protected virtual void OnStateChange(FiniteStateChangeEventArgs e)
	{
		if (this.StateChange != null)
		{
			this.StateChange(this, e);
		}
	}

	private void FiniteStateMachine_StateChange(object sender, FiniteStateChangeEventArgs e)
	{
		this.OnStateChange(e);
	}
}
