using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// An army action that cools down once used: it waits while any unit of the army is still
/// cooling down.
/// </summary>
public abstract class ArmyActionWithCooldown : ArmyAction
{
	public static readonly StaticString NoCanDoWhileCooldownInProgress = "ArmyActionCooldownInProgress";

	[XmlElement]
	public float CooldownDuration { get; set; }

	/// <summary>
	/// Gets the number of turns the action cools down for once used.
	/// </summary>
	public float ComputeCooldownDuration(Army army)
	{
		return this.CooldownDuration;
	}

	/// <summary>
	/// No unit of the army is cooling down: each cooldown the game's cooldown service holds for
	/// them has ended by this turn.
	/// </summary>
	protected bool CheckCooldownPrerequisites(Army army)
	{
		IGameService gameService = Services.GetService<IGameService>();
		ICooldownManagementService cooldownManagementService = (gameService == null || gameService.Game == null) ? null : gameService.Game.Services.GetService<ICooldownManagementService>();
		if (cooldownManagementService == null)
		{
			return true;
		}
		int turn = ((Game)gameService.Game).Turn;
		return !army.Units.Any((Unit unit) =>
		{
			Cooldown cooldown;
			return cooldownManagementService.TryGetCooldown(unit.GUID, out cooldown) && (float)cooldown.TurnWhenStarted + cooldown.Duration > (float)turn;
		});
	}
}
