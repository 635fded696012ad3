/*
 * Contract for garrison actions that fill a target list and failure flags.
 */
using System.Collections.Generic;

using Cyrotor;

public
interface IGarrisonActionWithTargetSelection
{
    void FillTargets(Garrison garrison, List<IGameEntity> targets, ref List<StaticString> failureFlags);
}
