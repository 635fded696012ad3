using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// What the cursors highlight and select of a battle unit in the world. Selected, the battle unit
/// is shown on the battle screen's card of its side: the left one for the active player's units.
/// </summary>
public class WorldBattleUnitCursorTarget : EntityWorldCursorTarget<WorldBattleUnit>
{
	protected override void OnSelectionChanged(bool previouslySelected, bool selected)
	{
		base.OnSelectionChanged(previouslySelected, selected);
		MetaPanelBattle metaPanelBattle = Services.GetService<IGuiService>().GetGuiPanel<MetaPanelBattle>();
		if (metaPanelBattle.IsVisible && base.WorldEntity != null)
		{
			bool initiative = base.WorldEntity.Unit.Garrison.Empire == Services.GetService<IGameService>().Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController.Empire;
			if (selected)
			{
				metaPanelBattle.SelectBattleUnit(base.WorldEntity, initiative);
			}
			else
			{
				metaPanelBattle.UnselectBattleUnit(base.WorldEntity, initiative);
			}
		}
	}
}
