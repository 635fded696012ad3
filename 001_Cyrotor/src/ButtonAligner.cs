using UnityEngine;

/// <summary>
/// Lines up the buttons of a group from left to right, the visible ones only.
/// </summary>
public class ButtonAligner : MonoBehaviour
{
	public void Align()
	{
		AgeTransform group = base.GetComponent<AgeTransform>();
		float x = 0f;
		foreach (AgeTransform child in group.GetChildren())
		{
			if (child.Visible)
			{
				child.X = x;
				x += child.Width + group.HorizontalSpacing;
			}
		}
	}
}
