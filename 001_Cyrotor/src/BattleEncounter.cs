using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An encounter being fought, as the server holds it: the garrisons that take part (the first
/// attacks) and the controller of their battle, fought in a zone centred on the defender.
/// </summary>
public class BattleEncounter : IGameEntity
{
	public BattleEncounter(GameEntityGUID guid, IList<IGarrison> garrisons, IWorldPositionningService worldPositionningService)
	{
		this.GUID = guid;
		this.Garrisons = garrisons.ToList();
		WorldPosition attackerPosition = ((IWorldPositionable)garrisons[0]).WorldPosition;
		WorldPosition defenderPosition = ((IWorldPositionable)garrisons[1]).WorldPosition;
		BattleZone battleZone = new BattleZone(defenderPosition, worldPositionningService.GetOrientation(attackerPosition, defenderPosition), worldPositionningService.World.WorldParameters);
		BattleSimulation battleSimulation = new BattleSimulation(guid, battleZone, worldPositionningService, garrisons);
		this.BattleController = new BattleController(battleSimulation, garrisons.Select((IGarrison garrison) => garrison.GUID));
	}

	public GameEntityGUID GUID { get; private set; }

	public List<IGarrison> Garrisons { get; private set; }

	public BattleController BattleController { get; private set; }

	public bool IsGarrisonInEncounter(GameEntityGUID garrisonGUID)
	{
		return this.Garrisons.Any((IGarrison garrison) => garrison.GUID == garrisonGUID);
	}
}
