using System.Collections.Generic;

/// <summary>
/// The constructions waiting their turn, first first.
/// </summary>
public class ConstructionQueue
{
	private readonly List<Construction> constructions = new List<Construction>();

	public int Length
	{
		get
		{
			return this.constructions.Count;
		}
	}

	public void Enqueue(Construction construction)
	{
		this.constructions.Add(construction);
	}

	public Construction Peek()
	{
		return (this.constructions.Count == 0) ? null : this.constructions[0];
	}

	public bool Remove(Construction construction)
	{
		return this.constructions.Remove(construction);
	}
}
