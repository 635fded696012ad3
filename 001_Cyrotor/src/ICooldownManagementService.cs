/*
 * Service contract to add, remove and look up a cooldown with a duration for each game entity
 * GUID.
 */
using Cyrotor.Unity.Framework;

public
interface ICooldownManagementService : IService
{
    void AddCooldown(GameEntityGUID gameEntityGUID, float duration);

    void RemoveCooldown(GameEntityGUID gameEntityGUID);

    bool TryGetCooldown(GameEntityGUID gameEntityGUID, out Cooldown cooldown);
}
