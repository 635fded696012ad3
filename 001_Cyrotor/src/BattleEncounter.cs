using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An encounter being fought: the garrisons that take part.
/// </summary>
public class BattleEncounter : IGameEntity
{
	public BattleEncounter(GameEntityGUID guid, IEnumerable<GameEntityGUID> garrisonGUIDs)
	{
		this.GUID = guid;
		this.GarrisonGUIDs = garrisonGUIDs.ToList();
	}

	public GameEntityGUID GUID { get; private set; }

	public List<GameEntityGUID> GarrisonGUIDs { get; private set; }

	public bool IsGarrisonInEncounter(GameEntityGUID garrisonGUID)
	{
		return this.GarrisonGUIDs.Contains(garrisonGUID);
	}
}
