using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The quest management service of the game: the quest markers are entities of the game, each
/// bound to the target on whose tile it stands.
/// </summary>
public class QuestManager : GameAncillary, IService, IQuestManagementService
{
	private IGameEntityRepositoryService gameEntityRepositoryService;

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, (IGameEntityRepositoryService service) => this.gameEntityRepositoryService = service);
		serviceContainer.AddService<IQuestManagementService>(this);
	}

	public IEnumerable<QuestMarker> GetMarkersByBoundTargetGUID(GameEntityGUID targetGUID)
	{
		IGameEntityWithWorldPosition target;
		if (!this.gameEntityRepositoryService.TryGetValue<IGameEntityWithWorldPosition>(targetGUID, out target))
		{
			return new QuestMarker[0];
		}
		return this.gameEntityRepositoryService.GetEntitiesAtWorldPositionAsEnumerable(target.WorldPosition).OfType<QuestMarker>().ToArray();
	}
}
