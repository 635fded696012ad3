using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The end turn service: the player ends the turn here, when every validator agrees, while the
/// client is in the main state of its turn. It relays the client's state changes.
/// </summary>
public class EndTurnService : GameAncillary, IService, IEndTurnService, IEndTurnControl
{
	private readonly GameClient gameClient;

	private readonly List<Func<bool>> canExecuteValidators = new List<Func<bool>>();

	private readonly List<Func<bool, bool>> validators = new List<Func<bool, bool>>();

	public EndTurnService(GameClient gameClient)
	{
		this.gameClient = gameClient;
	}

	public event EventHandler EndTurnValidated;

	public event EventHandler EndTurnRequested;

	public event EventHandler<EndTurnTimeChangedEventArgs> EndTurnTimeChanged;

	public event EventHandler<GameClientStateChangeEventArgs> GameClientStateChange;

	public int Turn
	{
		get
		{
			return this.gameClient.Game.Turn;
		}
	}

	public double EndTurnTime { get; private set; }

	public double EndTurnDuration { get; private set; }

	public GameClientState LastGameClientState { get; private set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IEndTurnService>(this);
	}

	public bool CanEndTurn()
	{
		return this.gameClient.CurrentState is GameClientState_Turn_Main && this.canExecuteValidators.All((Func<bool> validator) => validator());
	}

	/// <summary>
	/// Ends the turn if it can be ended and every validator agrees.
	/// </summary>
	public bool TryToEndTurn()
	{
		if (!this.CanEndTurn())
		{
			return false;
		}
		if (this.EndTurnRequested != null)
		{
			this.EndTurnRequested(this, EventArgs.Empty);
		}
		if (!this.validators.All((Func<bool, bool> validator) => validator(false)))
		{
			return false;
		}
		return this.EndTurn();
	}

	public bool EndTurn()
	{
		this.gameClient.PostStateChange(typeof(GameClientState_Turn_End));
		if (this.EndTurnValidated != null)
		{
			this.EndTurnValidated(this, EventArgs.Empty);
		}
		return true;
	}

	public void NotifyOnGameClientStateChange(GameClientState gameClientState)
	{
		this.LastGameClientState = gameClientState;
		if (this.GameClientStateChange != null)
		{
			this.GameClientStateChange(this, new GameClientStateChangeEventArgs(gameClientState));
		}
	}

	public void RegisterCanExecuteValidator(Func<bool> canExecuteValidator)
	{
		this.canExecuteValidators.Add(canExecuteValidator);
	}

	public void UnregisterCanExecuteValidator(Func<bool> canExecuteValidator)
	{
		this.canExecuteValidators.Remove(canExecuteValidator);
	}

	public void RegisterValidator(Func<bool, bool> endTurnValidator)
	{
		this.validators.Add(endTurnValidator);
	}

	public void UnregisterValidator(Func<bool, bool> endTurnValidator)
	{
		this.validators.Remove(endTurnValidator);
	}

	/// <summary>
	/// Sets when the turn ends by itself, and how long a turn lasts.
	/// </summary>
	public void ChangeEndTurnTime(double endTurnTime, double endTurnTimerDuration)
	{
		this.EndTurnTime = endTurnTime;
		this.EndTurnDuration = endTurnTimerDuration;
		if (this.EndTurnTimeChanged != null)
		{
			this.EndTurnTimeChanged(this, new EndTurnTimeChangedEventArgs(endTurnTime, endTurnTimerDuration));
		}
	}
}
