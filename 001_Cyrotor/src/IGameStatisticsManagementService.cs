/*
 * Service contract for statistic snapshots and for reading an empire's last-turn score by
 * definition name.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IGameStatisticsManagementService : IService
{
    Snapshot Snapshot { get; }

    Snapshot TakeSnapshot(string name);

    float TryReadLastTurnScore(Empire empire, string scoreDefinitionName);
}
