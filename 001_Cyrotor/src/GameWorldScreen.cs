/// <summary>
/// The screen of the world map, under the other panels: the meta panel it shows for the
/// selection, if any.
/// </summary>
public class GameWorldScreen : GuiPanel
{
	public MetaPanel CurrentMetaPanel { get; set; }
}
