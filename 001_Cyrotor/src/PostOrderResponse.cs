/// <summary>
/// What became of a posted order.
/// </summary>
public enum PostOrderResponse
{
	Processed,
	PreprocessHasFailed,
	NoHandler,
}
