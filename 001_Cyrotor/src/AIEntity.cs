using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A part of an AI player, made of layers; each turn, each layer evaluates its needs.
/// </summary>
public class AIEntity
{
	private readonly List<AILayer> layers = new List<AILayer>();

	public AIEntity(AIPlayer aiPlayer)
	{
		this.AIPlayer = aiPlayer;
	}

	public AIPlayer AIPlayer { get; private set; }

	public T GetLayer<T>() where T : AILayer
	{
		return this.layers.OfType<T>().FirstOrDefault();
	}

	public virtual void EvaluateNeeds()
	{
		foreach (AILayer layer in this.layers)
		{
			layer.EvaluateNeeds();
		}
	}

	public virtual void Release()
	{
		foreach (AILayer layer in this.layers)
		{
			layer.Release();
		}
	}

	protected void AddLayer(AILayer layer)
	{
		this.layers.Add(layer);
		layer.Initialize(this);
	}
}
