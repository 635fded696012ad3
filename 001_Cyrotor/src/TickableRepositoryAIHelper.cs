using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The AI's tickables: each one that needs its tick is ticked once a frame, and those that wait
/// for the next turn need it again when the turn begins. The AI has played its turn when none
/// needs a tick.
/// </summary>
public class TickableRepositoryAIHelper : ITickableRepositoryAIHelper
{
	private readonly List<ITickable> tickables = new List<ITickable>();

	public bool IsIdle
	{
		get
		{
			return !this.tickables.Any((ITickable tickable) => tickable.State == TickableState.NeedTick);
		}
	}

	public void Register(ITickable tickable)
	{
		if (!this.tickables.Contains(tickable))
		{
			this.tickables.Add(tickable);
		}
	}

	public void Unregister(ITickable tickable)
	{
		this.tickables.Remove(tickable);
	}

	public void BeginTurn()
	{
		foreach (ITickable tickable in this.tickables)
		{
			if (tickable.State == TickableState.Optional)
			{
				tickable.State = TickableState.NeedTick;
			}
		}
	}

	/// <summary>
	/// Ticks each tickable that needs it, once; one unregistered meanwhile is not ticked.
	/// </summary>
	public void Tick()
	{
		foreach (ITickable tickable in this.tickables.ToArray())
		{
			if (tickable.State == TickableState.NeedTick && this.tickables.Contains(tickable))
			{
				tickable.Tick();
			}
		}
	}
}
