/// <summary>
/// Selects RIGHT or CENTER alignment for buttons; RIGHT is value 0.
/// </summary>
public enum ButtonAlignmentMode
{
	RIGHT,
	CENTER
}
