/// <summary>
/// Contract for army actions that expose a kaiju tame cost.
/// </summary>
public
interface IArmyActionWithKaijuTameCost
{
    KaijuTameCost TameCost { get; }
}
