using System.Collections;
using System.Linq;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// The panel where the empire researches the kaiju's technologies, opened over the kaiju screen.
/// It holds the kaiju unlocks, set up with the player's empire and the panel as their client: a
/// technology clicked there is unlocked through the game's kaiju technologies service, which takes
/// its unlock cost and refuses when the empire cannot pay it.
/// </summary>
public class KaijuResearchModalPanel : GuiPlayerControllerModalPanel
{
	public KaijuUnlocksFrame KaijuUnlocksFrame;

	private IKaijuTechsService kaijuTechsService;

	public override void RefreshContent()
	{
		base.RefreshContent();
		this.KaijuUnlocksFrame.RefreshFrame();
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.kaijuTechsService = base.Game.Services.GetService<IKaijuTechsService>();
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.kaijuTechsService = null;
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.KaijuUnlocksFrame.SetupFrame(base.PlayerController.Empire, base.gameObject);
	}

	/// <summary>
	/// The technology of the clicked frame is unlocked for the frame's empire.
	/// </summary>
	private void OnSelectKaijuUnlockCB(GameObject obj)
	{
		TechnologyFrame technologyFrame = this.KaijuUnlocksFrame.TechnologiesContainer.GetChildren<TechnologyFrame>(false).FirstOrDefault((TechnologyFrame frame) => frame.Button.gameObject == obj);
		if (technologyFrame != null)
		{
			this.kaijuTechsService.UnlockTechnology(technologyFrame.Technology, this.KaijuUnlocksFrame.Empire);
			this.RefreshContent();
		}
	}
}
