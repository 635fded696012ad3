/*
 * Service contract that records, relative to a reference empire, changes in another major empire's
 * attitude or diplomacy agent group.
 */
using Cyrotor.Unity.Framework;

using Cyrotor.Unity.AI.Amas;

public
interface ICommunicationAIHelper : IService
{
    void RegisterAttitudeChange(MajorEmpire referenceEmpire, MajorEmpire majorEmpire, AILayer_Attitude.Attitude attitudeScore);

    void RegisterDiplomacyAgentGroupChange(MajorEmpire referenceEmpire, MajorEmpire majorEmpire, AgentGroup diplomacyAgentGroup);
}
