using UnityEngine;

/// <summary>
/// A part of an AI entity that looks after one concern: each turn, as the AI's turn begins, it
/// evaluates its needs (it posts messages, sets up commanders).
/// </summary>
public class AILayer
{
	public AIEntity AIEntity { get; private set; }

	/// <summary>
	/// Boosts a score between 0 and 1: a positive boost takes it that share of the way up to 1, a
	/// negative one that share of the way down to 0. A boost of 0.25 takes 0.6 to 0.7.
	/// </summary>
	public static float Boost(float value, float boost)
	{
		boost = Mathf.Clamp(boost, -1f, 1f);
		return (boost >= 0f) ? (value + (1f - value) * boost) : (value + value * boost);
	}

	public virtual void Initialize(AIEntity aiEntity)
	{
		this.AIEntity = aiEntity;
	}

	public virtual void EvaluateNeeds()
	{
	}

	public virtual void Release()
	{
	}
}
