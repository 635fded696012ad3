/*
 * Game event wrapping a battle effect context; the empire is read from the context rather than
 * passed in.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventAutomaticBattleUnitSimulationApplyBattleEffect : GameEvent
{
    /// <summary>
    /// The chain Initiator.Unit.Garrison.Empire is dereferenced before the body runs, so each link
    /// must be set.
    /// </summary>
    public EventAutomaticBattleUnitSimulationApplyBattleEffect(BattleEffectContext battleEffectContext) : base(battleEffectContext.Initiator.Unit.Garrison.Empire, EventAutomaticBattleUnitSimulationApplyBattleEffect.Name, new object[0])
    {
        this.BattleEffectContext = battleEffectContext;
    }

    public static StaticString Name = "EventAutomaticBattleUnitSimulationApplyBattleEffect";

    public BattleEffectContext BattleEffectContext { get; private set; }
}
