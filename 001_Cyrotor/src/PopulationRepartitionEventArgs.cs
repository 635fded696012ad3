/*
 * Event data carrying one City, set in the constructor and read-only to other classes.
 */
using System;

public class PopulationRepartitionEventArgs : EventArgs
{
	public City City
	{
		get;
		private set;
	}

	public PopulationRepartitionEventArgs(City city)
		: base()
	{
		this.City = city;
	}
}
