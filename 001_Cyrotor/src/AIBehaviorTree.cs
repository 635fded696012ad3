using System;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.AI.BehaviourTree;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The behaviour tree of an army mission, read from the database by the mission's name: its
/// nodes read and write its variables, and its actions give the army's orders through the
/// commander's empire, each kind of order once a turn at most.
/// </summary>
public class AIBehaviorTree : BehaviourTree
{
	private readonly HashSet<Type> orderTypesOfTheTurn = new HashSet<Type>();

	private int turn = -1;

	private Ticket ticket;

	public AIBehaviorTree()
	{
	}

	public AIBehaviorTree(AICommander commander)
	{
		this.AICommander = commander;
	}

	public AICommander AICommander { get; private set; }

	/// <summary>
	/// Gets or sets why the last run failed, as the nodes tell it.
	/// </summary>
	public int ErrorCode { get; set; }

	/// <summary>
	/// Tells whether an order the tree gave is still unanswered.
	/// </summary>
	public bool IsWaitingForOrder
	{
		get
		{
			return this.ticket != null && !this.ticket.Raised;
		}
	}

	public void LogError(string format, params object[] arguments)
	{
		Diagnostics.LogError("[AI] " + base.Name + ": " + format, arguments);
	}

	/// <summary>
	/// Gives an order, unless one of its kind was given this turn.
	/// </summary>
	public bool PostOrder(Order order)
	{
		int turn = ((Game)Services.GetService<IGameService>().Game).Turn;
		if (turn != this.turn)
		{
			this.turn = turn;
			this.orderTypesOfTheTurn.Clear();
		}
		if (!this.orderTypesOfTheTurn.Add(order.GetType()))
		{
			return false;
		}
		this.AICommander.Empire.PlayerControllers.Client.PostOrder(order, out this.ticket, null);
		return true;
	}
}
