/*
 * Contract for objects that expose an AI commander mission.
 */
using Cyrotor.Unity.Simulation;

public
interface ICommanderMissionProvider
{
    AICommanderMission CommanderMission
    {
        get;
    }
}
