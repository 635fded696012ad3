/// <summary>
/// Immutable record of one applied regional effect: its definition, unique GUID, owning entity and
/// owning empire index. RegionEffects uses these for lookup, owner filtering and target-empire
/// checks.
/// </summary>
public class RegionalEffect
{
    public RegionalEffect(GameEntityGUID ownerGUID, int ownerEmpireIndex, ulong guid, RegionalEffectDefinition definition)
    {
        this.OwnerGUID = ownerGUID;
        this.OwnerEmpireIndex = ownerEmpireIndex;
        this.GUID = guid;
        this.Definition = definition;
    }

    public RegionalEffectDefinition Definition { get; private set; }

    public ulong GUID { get; private set; }

    public int OwnerEmpireIndex { get; private set; }

    public GameEntityGUID OwnerGUID { get; private set; }
}
