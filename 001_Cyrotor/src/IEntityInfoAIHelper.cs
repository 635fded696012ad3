/*
 * Service contract of AI queries about cities, camps, regions, armies and empires: development
 * ratios, approval statuses, minor faction attack permissions, and siege and mission data.
 */
using System.Collections.Generic;

using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IEntityInfoAIHelper : IService
{
    bool CanHeroBeInterrupted(Army army);

    bool CheckResourcePolicyPrerequisites(ItemDefinition itemDefinition, List<AIScoring> referenceResourceList, List<AIScoring> remainingResourceList);
    
    float GetDevelopmentRatioOfCity(City city);

    float GetDevelopmentRatioOfCamp(Camp camp);

    float GetDevelopmentRatioOfRegion(Empire empire, Region region);

    District GetDistrictToAttackFrom(Army army, City target);

    /// <summary>
    /// Returns a bool and gives the list of district GUIDs through an out parameter.
    /// </summary>
    bool GetListOfDistrictToInteractWith(WorldPosition position, City city, out List<GameEntityGUID> list);

    int GetMaxSizeOfMinorFactionArmy(Region region);

    int GetNumberOfTurnInBesiege(Empire empire);

    bool IsCityInApprovalStatus(Empire empire, City city, StaticString status);

    bool IsCityMature(City city);

    bool IsEmpireInApprovalStatus(Empire empire, StaticString status);

    bool IsMinorFactionAllowedToAttackArmy(Region region);

    /// <summary>
    /// Overload that takes a region index instead of a Region.
    /// </summary>
    bool IsMinorFactionAllowedToAttackArmy(int regionIndex);

    bool IsMinorFactionAllowedToAttackCity(Region region);

    bool IsMinorFactionAllowedToAttackVillage(Region region);

    bool IsNeigbourgCityBesieged(City city);

    bool IsRegionInfluencingEmpireDevelopmentRatio(Empire empire, Region region);

    /// <summary>
    /// The priority is passed by ref, so the caller supplies a starting value that the method may
    /// overwrite.
    /// </summary>
    bool TryGetCommanderMissionPriority(Army army, ref float priority);
}
