/*
 * Declares a mirage service contract. It looks up a MirageDefinition by name, army or unit, tests
 * armies and garrisons for mirages, and runs a seeded generation that can kill current mirages.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IMiragesService : IService
{
    bool GarrisonContainsMirageUnits(IGarrison garrison);

    int GetLastGeneratedTurn();

    MirageDefinition GetMirageDefinition(StaticString name);

    MirageDefinition GetMirageDefinition(Army army, bool fallbackAtUnits);

    MirageDefinition GetMirageDefinition(Unit unit);

    bool IsMirageArmy(Army army);

    void RunMirageGenerationForCurrentSeason(int seed, bool killCurrentMirages);
}
