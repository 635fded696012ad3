/// <summary>
/// Categories of content a restriction can apply to, from audio and bitmaps to factions and
/// terrain; Undefined is 0.
/// </summary>
public enum DownloadableContentRestrictionCategory
{
	Undefined,
	AudioLayeredEvent,
	AudioLayeredMusic,
	Bitmap,
	Faction,
	FactionAffinity,
	FactionTrait,
	Mapping,
	UnitDesign,
	LobbyFaction,
	LobbyFactionAffinity,
	LobbyFactionTrait,
	SimulationEffect,
	PointOfInterestTemplate,
	TerrainType,
	Biome,
	Climate,
	Anomaly,
}
