using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A table that sorts its lines by one of their keys: the property of that name of each line.
/// </summary>
public class SortedLinesTable : MonoBehaviour
{
	public string SortKey { get; set; }

	public bool Descending { get; set; }

	public void SortLines()
	{
		AgeTransform table = base.GetComponent<AgeTransform>();
		if (string.IsNullOrEmpty(this.SortKey))
		{
			return;
		}
		AgeTransform[] lines = table.GetChildren().OrderBy((AgeTransform line) => this.GetKey(line)).ToArray();
		if (this.Descending)
		{
			Array.Reverse(lines);
		}
		table.GetChildren().Clear();
		table.GetChildren().AddRange(lines);
		table.ArrangeChildren();
	}

	private IComparable GetKey(AgeTransform line)
	{
		SortedLine sortedLine = line.GetComponent<SortedLine>();
		PropertyInfo property = (sortedLine == null) ? null : sortedLine.GetType().GetProperty(this.SortKey);
		return (property == null) ? null : (property.GetValue(sortedLine) as IComparable);
	}
}
