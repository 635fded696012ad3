/// <summary>
/// The world view's technique of the game: its prefab holds the ancillaries (the global
/// positionning, the path renderer and the orb renderer), and the graphic data of its terrain.
/// </summary>
public class DefaultWorldViewTechnique : WorldViewTechnique
{
	public HxTechniqueGraphicData HxTechniqueGraphicData = new HxTechniqueGraphicData();
}
