/*
 * Strategy contract that computes a unit's target world position in a battle simulation, using the
 * Random it is given.
 */
using Cyrotor;
using Cyrotor.Utilities;

public
interface IBattleTargeting
{
    WorldPosition ComputeTarget(BattleSimulationUnit unit, BattleSimulation battleSimulation, Random random);
}
