/*
 * Panel feature that shows a localized title only when the context is an army carrying at least
 * one map boost, and hides itself otherwise. The services are fetched on game load, and OnShow
 * reads the player controller repository, so a game must be loaded before the panel is shown.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class PanelFeatureArmyMapBoost : GuiPanelFeature
{
	public AgePrimitiveLabel Title;

	private IMapBoostService mapBoostService;

	private IPlayerControllerRepositoryService playerControllerRepository;

	private IVisibilityService visibilityService;

	public override StaticString InternalName
	{
		get
		{
			return "PanelFeatureArmyMapBoost";
		}

		protected set
		{
		}
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.mapBoostService = base.Game.Services.GetService<IMapBoostService>();
		this.playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		this.visibilityService = base.Game.Services.GetService<IVisibilityService>();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		bool isVisible = false;
		Empire playerEmpire = this.playerControllerRepository.ActivePlayerController.Empire as Empire;
		Army army = null;
		if (this.context is Army)
		{
			army = (Army)this.context;
		}
		// When the panel is hidden, the title keeps whatever text it had before.
		if (army != null && army.MapBoostsOnArmy.Count > 0)
		{
			isVisible = true;
			this.Title.Text = AgeLocalizer.Instance.LocalizeString("%MapBoostsEffectsOnArmy");
		}
		yield return base.OnShow(parameters);
		// Visibility is applied after the base show, from the check made before it.
		base.AgeTransform.Visible = isVisible;
		yield break;
	}

	/// <summary>
	/// Drops the map boost service reference before the base unload runs.
	/// </summary>
	protected override void OnUnloadGame(IGame game)
	{
		this.mapBoostService = null;
		base.OnUnloadGame(game);
	}
}
