/*
 * Declares the hero service: generation and last-refill turn counters, renaming, skill-point
 * allocation, and unit lookup by GUID, with an overload that also takes tags.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IHeroManagementService : IService
{
	int GenerationNumber
	{
		get;
	}

	int TurnWhenLastRefilled
	{
		get;
	}

	void AssignNewUserDefinedName(Unit unit);

	bool TryAllocateSkillPoints(Unit unit);

	bool TryPick(GameEntityGUID gameEntityGUID, out Unit unit);

	bool TryPick(GameEntityGUID gameEntityGUID, out Unit unit, Tags tags);
}
