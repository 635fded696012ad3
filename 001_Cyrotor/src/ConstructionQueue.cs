/*
 * Keeps constructions in the order they were enqueued, with Peek giving the first, and raises
 * CollectionChanged for each add or remove that takes effect.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

/// <summary>
/// The constructions waiting their turn, first first. A construction that comes or goes is told
/// to the CollectionChanged handlers.
/// </summary>
public class ConstructionQueue
{
	private readonly List<Construction> constructions = new List<Construction>();

	public event CollectionChangeEventHandler CollectionChanged;

	public int Length
	{
		get
		{
			return this.constructions.Count;
		}
	}

	public ReadOnlyCollection<Construction> PendingConstructions
	{
		get
		{
			// A read-only wrapper over the live list, not a copy: it shows later changes but
			// cannot change the queue.
			return this.constructions.AsReadOnly();
		}
	}

	public void Enqueue(Construction construction)
	{
		this.constructions.Add(construction);
		this.OnCollectionChanged(CollectionChangeAction.Add, construction);
	}

	public Construction Peek()
	{
		// An empty queue gives null rather than an exception.
		return (this.constructions.Count == 0) ? null : this.constructions[0];
	}

	public bool Remove(Construction construction)
	{
		// A construction not in the queue returns false and raises no event; for a duplicate, only
		// its first entry is removed.
		if (!this.constructions.Remove(construction))
		{
			return false;
		}
		this.OnCollectionChanged(CollectionChangeAction.Remove, construction);
		return true;
	}

	private void OnCollectionChanged(CollectionChangeAction action, Construction construction)
	{
		if (this.CollectionChanged != null)
		{
			this.CollectionChanged(this, new CollectionChangeEventArgs(action, construction));
		}
	}
}
