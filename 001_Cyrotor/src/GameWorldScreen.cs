using System.Collections;
using System.Linq;

/// <summary>
/// The screen of the world map, under the other panels: the meta panel it shows for the
/// selection, if any, and the layers of labels over the world, which show as their layers fade
/// in, and again when no meta panel is left over the world (the city and battle screens hide
/// them).
/// </summary>
public class GameWorldScreen : GuiPanel
{
	private MetaPanel currentMetaPanel;

	private GuiPanel[] labelLayerPanels = new GuiPanel[0];

	public MetaPanel CurrentMetaPanel
	{
		get
		{
			return this.currentMetaPanel;
		}
		set
		{
			this.currentMetaPanel = value;
			if (value == null)
			{
				foreach (GuiPanel labelLayerPanel in this.labelLayerPanels.Where((GuiPanel panel) => !panel.IsVisible))
				{
					labelLayerPanel.Show();
				}
			}
		}
	}

	/// <summary>
	/// Shown again, the world screen takes the place of the player's screen and modal panels
	/// shown over it.
	/// </summary>
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		foreach (GuiPlayerControllerPanel panel in UnityEngine.Object.FindObjectsOfType<GuiPlayerControllerPanel>().Where((GuiPlayerControllerPanel panel) => panel.IsVisible && (panel is GuiPlayerControllerScreen || panel is GuiPlayerControllerModalPanel)))
		{
			panel.Hide(false);
		}
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.labelLayerPanels = new GuiPanel[]
		{
			base.GuiService.GetGuiPanel<PointOfInterestLayerPanel>(),
			base.GuiService.GetGuiPanel<CityLabelLayerPanel>(),
			base.GuiService.GetGuiPanel<CreepingNodeConstructionLabelLayerPanel>()
		};
	}
}
