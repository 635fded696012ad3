/// <summary>
/// Declares TryStack, which takes another stacking tradable and returns a bool.
/// </summary>
public interface ITradableWithStacking
{
	bool TryStack(ITradableWithStacking tradable);
}
