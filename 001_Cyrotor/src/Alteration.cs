using Cyrotor;

/// <summary>
/// The visual alterations of a battle unit in the world.
/// </summary>
public static class Alteration
{
	/// <summary>
	/// The events that an alteration controller takes.
	/// </summary>
	public static class Events
	{
		/// <summary>
		/// Plays an effect: its name, then, if not the unit's own, its tile and direction.
		/// </summary>
		public static readonly StaticString AlterationDefaultFx = new StaticString("AlterationDefaultFx");

		/// <summary>
		/// Plays an effect hop by hop along the units that a battle effect reached: the visual
		/// effect's name, the battle effect's name, the tiles of a hop at most and the seconds
		/// between two hops.
		/// </summary>
		public static readonly StaticString AlterationChainFx = new StaticString("AlterationChainFx");
	}
}
