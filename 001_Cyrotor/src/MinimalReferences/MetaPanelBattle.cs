/// <summary>
/// The battle screen, as the screens and label layers that name it see it: a meta panel. It
/// stands here only while the first commit's MetaPanelBattle.cs is left out of the build (it and
/// the cities' labels and the city screen name each other); this file goes when that one builds.
/// </summary>
public class MetaPanelBattle : MetaPanel
{
}
