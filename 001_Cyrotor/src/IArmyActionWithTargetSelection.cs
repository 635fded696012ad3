/*
 * Contract for army actions that fill a target list and failure flags for an army.
 */
using System.Collections.Generic;
using Cyrotor;

public
interface IArmyActionWithTargetSelection
    {
        void FillTargets(Army army, List<IGameEntity> targets, ref List<StaticString> failureFlags);
    }
