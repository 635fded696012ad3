using System.Collections.Generic;
using Cyrotor.Unity.Framework;

/// <summary>
/// Runs the empires' quests: the marks they put on the map.
/// </summary>
public interface IQuestManagementService : IService
{
	/// <summary>
	/// Gets the quest markers bound to a target of the map: those that stand on its tile.
	/// </summary>
	IEnumerable<QuestMarker> GetMarkersByBoundTargetGUID(GameEntityGUID targetGUID);
}
