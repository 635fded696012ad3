/*
 * Service contract that looks up AI unit design data for an owner empire index, either filled by
 * tags or looked up by model.
 */
using System.Collections.Generic;

using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IAIUnitDesignDataRepository : IService
{
    void FillUnitDesignByTags(int ownerEmpireIndex, ref List<AIUnitDesignData> unitDesignData, Tags tags);

    bool TryGetUnitDesignData(int ownerEmpireIndex, uint model, out AIUnitDesignData unitDesignData);
}
