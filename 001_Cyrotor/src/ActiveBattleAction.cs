/*
 * Holds a settable snapshot of a battle action update: the constructor copies the instruction's
 * beginning flag, action name, state, and the state's remaining and total round counts into
 * matching properties.
 */
using Cyrotor;
using UnityEngine;

public struct ActiveBattleAction
{
    public ActiveBattleAction(BattleActionUpdateInstruction instruction) : this()
    {
        this.IsBeginning = instruction.IsBeginning;
        this.BattleActionName = instruction.BattleActionName;
        this.BattleActionState = instruction.BattleActionState;
        this.StateRemainingRound = instruction.StateRemainingRound;
        this.StateRoundDuration = instruction.StateRoundDuration;
    }

    public bool IsBeginning { get; set; }

    public StaticString BattleActionName { get; set; }

    public BattleAction.State BattleActionState { get; set; }

    public int StateRemainingRound { get; set; }

    public int StateRoundDuration { get; set; }
}
