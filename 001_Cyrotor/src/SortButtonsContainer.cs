using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The sort buttons above a table of sorted lines: a button for each key of the lines, the
/// public properties that their own type declares with a value that sorts.
/// </summary>
public class SortButtonsContainer : MonoBehaviour
{
	public List<string> SortKeys { get; private set; }

	public void SetContent(Transform linePrefab, string lineName, GameObject client)
	{
		SortedLine line = linePrefab.GetComponent<SortedLine>();
		this.SortKeys = (line == null) ? new List<string>() : line.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where((PropertyInfo property) => typeof(IComparable).IsAssignableFrom(property.PropertyType)).Select((PropertyInfo property) => property.Name).ToList();
	}

	public void UnsetContent()
	{
		this.SortKeys = null;
	}
}
