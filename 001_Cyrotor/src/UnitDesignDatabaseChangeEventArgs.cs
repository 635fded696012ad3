using System;

/// <summary>
/// A design that moved in an empire's unit design database.
/// </summary>
public class UnitDesignDatabaseChangeEventArgs : EventArgs
{
	public UnitDesignDatabaseChangeEventArgs(UnitDesign unitDesign, UnitDesignDatabaseChangeAction action)
	{
		this.UnitDesign = unitDesign;
		this.Action = action;
	}

	/// <summary>
	/// Where the design went.
	/// </summary>
	public enum UnitDesignDatabaseChangeAction
	{
		MoveToAvailable,
		MoveToHidden,
		MoveToObsolet,
		Destroyed,
	}

	public UnitDesign UnitDesign { get; private set; }

	public UnitDesignDatabaseChangeAction Action { get; private set; }
}
