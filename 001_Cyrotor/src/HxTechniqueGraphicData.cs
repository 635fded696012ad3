/// <summary>
/// The graphic data of a world view technique's terrain: the road index of each terrain id of the
/// world's geometry, and the holders of the meshes it instances.
/// </summary>
public class HxTechniqueGraphicData
{
	public byte[] TerrainIdInGeometryToRoadIndex = new byte[256];

	public InstanciedMeshHolders InstanciedMeshHolders = new InstanciedMeshHolders();

	public ResourceFidsGraphicDatas AllResourceFidsGraphicDatas = new ResourceFidsGraphicDatas();

	/// <summary>
	/// The graphic data of the hexagons that mark the tiles a city exploits.
	/// </summary>
	public class ResourceFidsGraphicDatas
	{
		public object CityExploitationHexaData = new object();
	}
}
