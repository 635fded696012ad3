/// <summary>
/// The army action of attacking what stands on a neighbouring tile.
/// </summary>
public class ArmyAction_Attack : ArmyAction
{
	public static readonly StaticString ReadOnlyName = new StaticString("ArmyActionAttack");
}
