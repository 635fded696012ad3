using System;
using Cyrotor;

/// <summary>
/// A battle between the garrisons that joined it.
/// </summary>
public class Encounter : IGameEntity, IDisposable
{
	public Encounter(GameEntityGUID guid)
	{
		this.GUID = guid;
	}

	public GameEntityGUID GUID { get; private set; }

	public void Dispose()
	{
	}
}
