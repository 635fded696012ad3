/*
 * Reports where an empire placed a terraform device. The terraforming empire is passed to the base
 * as owner and also kept in its own property. Both therefore refer to the same empire when the
 * event is built.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventEmpireTerraformDevicePlaced : GameEvent
{
	public static readonly StaticString Name = new StaticString("EventEmpireTerraformDevicePlaced");

	public EventEmpireTerraformDevicePlaced(
		Cyrotor.Unity.Game.Empire terraformingEmpire,
		WorldPosition terraformDeviceWorldPosition)
		: base(terraformingEmpire, Name)
	{
		TerraformingEmpire = terraformingEmpire;
		TerraformDeviceWorldPosition = terraformDeviceWorldPosition;
	}

	public Cyrotor.Unity.Game.Empire TerraformingEmpire
	{
		get;
		private set;
	}

	public WorldPosition TerraformDeviceWorldPosition
	{
		get;
		private set;
	}
}
