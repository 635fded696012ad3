using System;
using Cyrotor;

/// <summary>
/// A property of a unit in an encounter took a new value; the difference is the new value less
/// the old.
/// </summary>
public class EncounterUnitPropertyChangedEventArgs : EventArgs
{
	public EncounterUnitPropertyChangedEventArgs(StaticString propertyName, float newValue, float diffValue)
	{
		this.PropertyName = propertyName;
		this.NewValue = newValue;
		this.DiffValue = diffValue;
	}

	public StaticString PropertyName { get; private set; }

	public float NewValue { get; private set; }

	public float DiffValue { get; private set; }
}
