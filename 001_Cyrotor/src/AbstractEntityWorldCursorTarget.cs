using Cyrotor.Unity.Framework;

/// <summary>
/// Base of the cursor targets that stand on world entities: whether the target must be visible
/// or detected to be highlighted or selected.
/// </summary>
public abstract class AbstractEntityWorldCursorTarget : CursorTarget
{
	public virtual bool HighlightRequiresVisibility
	{
		get
		{
			return true;
		}
	}

	public virtual bool HighlightRequiresDetection
	{
		get
		{
			return false;
		}
	}

	public virtual bool SelectionRequiresDetection
	{
		get
		{
			return false;
		}
	}
}
