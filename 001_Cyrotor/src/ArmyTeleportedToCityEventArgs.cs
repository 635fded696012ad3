/*
 * Event data pairing an army with the city it was teleported to.
 */
using System;

public class ArmyTeleportedToCityEventArgs : EventArgs
{
	public Army Army { get; private set; }
	public City City { get; private set; }

	public ArmyTeleportedToCityEventArgs(Army army, City city)
	{
		Army = army;
		City = city;
	}
}
