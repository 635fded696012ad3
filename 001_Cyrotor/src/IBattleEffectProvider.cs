/*
 * Contract for sources that enumerate their battle effects per level.
 */
using System.Collections.Generic;

using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IBattleEffectProvider
{
    IEnumerable<BattleEffect> GetBattleEffectsPerLevel();
}
