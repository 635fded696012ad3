// Framework replacement: the layers of the world's primitives (global namespace), which say what
// a primitive is drawn with and which pass shows it.
/// <summary>
/// The layers of the world's primitives.
/// </summary>
[System.Flags]
public enum PrimitiveLayerMask
{
    WorldDistrict = 1 << 0,
    WorldDistrictFx = 1 << 1,
    WorldConstruction = 1 << 2,
    WorldConstructionFx = 1 << 3,
    POI = 1 << 4,
    POIFx = 1 << 5,
    POIIcon = 1 << 6,
    Marker = 1 << 7,
    Decal = 1 << 8,
    Fids = 1 << 9,
}
