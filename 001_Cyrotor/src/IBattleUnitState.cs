/*
 * Contract for a unit's state within a battle. It exposes additive instruction lists,
 * synchronizations and battle actions, reports itself as an array of unit report instructions, and
 * can sync with another state by ID under a sync mode.
 */
using System.Collections.Generic;
using Cyrotor.Utilities;

public
interface IBattleUnitState
{
    List<IUnitReportInstruction> AdditiveInstructions { get; }

    List<IUnitReportInstruction> AdditivePostInstructions { get; }

    bool IsAction { get; }

    bool IsMainState { get; set; }

    bool IsCriticalState { get; }

    int StateID { get; }

    List<BattleUnitState.StateSynchronization> StateSynchronizations { get; }

    BattleSimulationUnit Unit { get; }

    List<BattleUnitState.StateBattleAction> UnitStateBattleActions { get; }

    IUnitReportInstruction[] ReportUnitState();

    void SyncWithStateID(int stateID, BattleUnitState.StateSynchronization.StateSyncMode syncType);
}
