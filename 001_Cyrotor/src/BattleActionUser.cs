/// <summary>
/// A battle action that a unit uses when its contender chooses it.
/// </summary>
public class BattleActionUser : BattleAction
{
}
