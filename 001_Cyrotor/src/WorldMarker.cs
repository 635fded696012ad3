/*
 * Places a marker for any entity with a world position on the patch holding that position,
 * combines its mesh on the marker layer through WorldEntityHelper, and shows it only to the
 * matching empire. Visibility is computed at ignition and recomputed each time the active player
 * controller changes; Release clears the combined content and drops that subscription.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using UnityEngine;

public class WorldMarker : WorldEntity
{
	protected IGameEntityWithWorldPosition gameEntityWithWorldPosition;

	private WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContent;

	private IPlayerControllerRepositoryService PlayerControllerRepositoryService { get; set; }

	private QuestMarker QuestMarker { get; set; }

	private IQuestRepositoryService QuestRepositoryService { get; set; }

	public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return base.Ignite(gameEntity, serviceProvider);

		// Null when the entity is not a QuestMarker; such markers are always hidden by
		// UpdateVisibility.
		this.QuestMarker = (gameEntity as QuestMarker);
		IGlobalPositionningService globalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		this.gameEntityWithWorldPosition = (gameEntity as IGameEntityWithWorldPosition);
		if (this.gameEntityWithWorldPosition == null)
		{
			throw new System.InvalidOperationException("The game entity is not a game entity with a world position.");
		}
		this.WorldPosition = this.gameEntityWithWorldPosition.WorldPosition;
		WorldPatch parent = globalPositionningService.GetWorldPatch(this.WorldPosition);
		if (parent == null)
		{
			Diagnostics.LogError("Invalid null world patch for world position '{0}'.", new object[]
			{
				base.WorldPosition.ToString()
			});
			// Ends ignition early with no services or helper content set, which Release tolerates
			// through its null checks.
			yield break;
		}
		base.transform.parent = parent.RootedTransform;
		Vector3 targetPosition = globalPositionningService.Get3DPosition(this.WorldPosition);
		base.transform.position = targetPosition;
		IGameService gameService = Services.GetService<IGameService>();
		this.PlayerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
		this.PlayerControllerRepositoryService.ActivePlayerControllerChange += this.PlayerControllerRepositoryService_ActivePlayerControllerChange;
		this.QuestRepositoryService = gameService.Game.Services.GetService<IQuestRepositoryService>();
		this.worldEntityHelperContent = new WorldEntityHelper.WorldEntityHelperContent();
		WorldEntityHelper.CombinesMeshIFP(this, base.WorldPosition, PrimitiveLayerMask.Marker, PrimitiveLayerMask.Marker, this.worldEntityHelperContent);
		this.UpdateVisibility();
	}

	public override void Release()
	{
		base.Release();
		if (null != this.worldEntityHelperContent)
		{
			this.worldEntityHelperContent.Clear();
			this.worldEntityHelperContent = null;
		}
		if (this.PlayerControllerRepositoryService != null)
		{
			this.PlayerControllerRepositoryService.ActivePlayerControllerChange -= this.PlayerControllerRepositoryService_ActivePlayerControllerChange;
			this.PlayerControllerRepositoryService = null;
		}
	}

	/// <summary>
	/// Virtual so subclasses can react differently to a change of active player.
	/// </summary>
	protected virtual void PlayerControllerRepositoryService_ActivePlayerControllerChange(object sender, ActivePlayerControllerChangeEventArgs e)
	{
		this.UpdateVisibility();
	}

	private void UpdateVisibility()
	{
		Quest quest = null;
		// Shown only when the quest's EmpireBits equal the active empire's Bits exactly: quest
		// bits 0b0101 against an empire with 0b0001 hide the marker.
		if (this.QuestMarker != null && this.QuestRepositoryService.TryGetValue(this.QuestMarker.QuestGUID, out quest) && quest.EmpireBits == this.PlayerControllerRepositoryService.ActivePlayerController.Empire.Bits)
		{
			this.worldEntityHelperContent.SetVisible(true);
			return;
		}
		this.worldEntityHelperContent.SetVisible(false);
	}
}
