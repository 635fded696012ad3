/*
 * Carries the army, the army action and the world-positioned target of an action; all three are
 * fixed at construction.
 */
using System;

public class ArmyActionEventArgs : EventArgs
{
	public Army Army
	{
		get;
		private set;
	}

	public ArmyAction ArmyAction
	{
		get;
		private set;
	}

	public IGameEntityWithWorldPosition Target
	{
		get;
		private set;
	}

	public ArmyActionEventArgs(Army army, ArmyAction armyAction, IGameEntityWithWorldPosition target)
	{
		this.Army = army;
		this.ArmyAction = armyAction;
		this.Target = target;
	}
}
