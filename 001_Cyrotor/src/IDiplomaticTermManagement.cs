/// <summary>
/// Contract for a diplomatic term that applies its effects.
/// </summary>
public
interface IDiplomaticTermManagement
{
    void ApplyEffects();
}
