/// <summary>
/// A score that the AI works out step by step: each step adds to it or multiplies it, with the
/// reason for it.
/// </summary>
public class HeuristicValue
{
	public HeuristicValue(float value)
	{
		this.Value = value;
	}

	public float Value { get; private set; }

	public static implicit operator float(HeuristicValue heuristicValue)
	{
		return heuristicValue.Value;
	}

	public void Reset()
	{
		this.Value = 0f;
	}

	public void Add(float value, string reason, params object[] arguments)
	{
		this.Value += value;
	}

	public void Multiply(float value, string reason, params object[] arguments)
	{
		this.Value *= value;
	}

	public void Clamp01()
	{
		this.Value = UnityEngine.Mathf.Clamp01(this.Value);
	}

	public override string ToString()
	{
		return this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
