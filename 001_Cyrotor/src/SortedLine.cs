using UnityEngine;

/// <summary>
/// A line of a table that sorts its lines: the line's public properties are the keys it sorts by.
/// </summary>
public class SortedLine : MonoBehaviour
{
	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}
}
