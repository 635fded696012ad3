/// <summary>
/// Contract for objects that expose a unit equipment set.
/// </summary>
public
interface IEquipmentProvider
{
    UnitEquipmentSet UnitEquipmentSet { get; }
}
