/*
 * Event data pairing a booster collection change action with the booster it concerns; both are
 * fixed at construction.
 */
using System;

public class BoosterCollectionChangeEventArgs : EventArgs
{
	public BoosterCollectionChangeAction Action
	{
		get;
		private set;
	}

	public Booster Booster
	{
		get;
		private set;
	}

	public BoosterCollectionChangeEventArgs(BoosterCollectionChangeAction action, Booster booster)
	{
		Action = action;
		Booster = booster;
	}
}
