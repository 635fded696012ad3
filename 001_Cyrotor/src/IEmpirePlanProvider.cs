/*
 * Contract that exposes empire plans per plan class as current, projected, or
 * projected-else-current, with plan submission and a queue change event.
 */
using Cyrotor;
using Cyrotor.Unity.Game;

public
interface IEmpirePlanProvider
{
    event System.EventHandler<ConstructionChangeEventArgs> EmpirePlanQueueChanged;

    EmpirePlanDefinition GetCurrentEmpirePlanDefinition(StaticString empirePlanClass);

    EmpirePlanDefinition GetProjectedEmpirePlanDefinition(StaticString empirePlanClass);

    EmpirePlanDefinition GetProjectedOrCurrentEmpirePlanDefinition(StaticString empirePlanClass);

    void SubmitPlan(EmpirePlanDefinition empirePlanDefinition);
}
