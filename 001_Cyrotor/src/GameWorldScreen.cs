using System.Collections;

/// <summary>
/// The screen of the world map, under the other panels: the meta panel it shows for the
/// selection, if any, and the layers of labels over the world, which show as their layers fade
/// in.
/// </summary>
public class GameWorldScreen : GuiPanel
{
	public MetaPanel CurrentMetaPanel { get; set; }

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		base.GuiService.GetGuiPanel<PointOfInterestLayerPanel>();
	}
}
