/*
 * Reports the tiles an empire terraformed. The array is stored by reference as given, so later
 * changes by the caller show through TerraformedTiles. The empire also serves as the base owner.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEmpireWorldTerraformed : GameEvent
{
	public static readonly StaticString Name = new StaticString("EventEmpireWorldTerraformed");

	public EventEmpireWorldTerraformed(Cyrotor.Unity.Game.Empire terraformingEmpire, WorldPosition[] terraformedTiles)
		: base(terraformingEmpire, Name)
	{
		TerraformingEmpire = terraformingEmpire;
		TerraformedTiles = terraformedTiles;
	}

	public Cyrotor.Unity.Game.Empire TerraformingEmpire
	{
		get;
		private set;
	}

	public WorldPosition[] TerraformedTiles
	{
		get;
		private set;
	}
}
