/// <summary>
/// An effect on a battle unit, as its effects list shows it: the GUI element of the effect's name
/// followed by its level (its unit ability's level plus one).
/// </summary>
public class GuiBattleEffect_BattleAction : GuiBattleEffect
{
	public GuiBattleEffect_BattleAction(BattleEffectUpdateInstruction battleEffectInstruction) : base(battleEffectInstruction.BattleEffectName + (battleEffectInstruction.UnitAbilityLevel + 1))
	{
		this.BattleEffectInstruction = battleEffectInstruction;
	}

	public BattleEffectUpdateInstruction BattleEffectInstruction { get; private set; }
}
