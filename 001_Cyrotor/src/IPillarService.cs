/*
 * Declares a pillar service. It places a pillar from a GUID, definition, position and empire, and
 * queries occupied positions and per-empire placement validity. It also gives a per-empire active
 * range and world effects by definition name.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

public interface IPillarService : IService
{
	void AddPillar(GameEntityGUID guid, PillarDefinition pillarDefinition, WorldPosition position, Empire empire);

	ICollection<WorldPosition> GetPositionsOccupiedByPillars();

	bool IsPositionOccupiedByAPillar(WorldPosition position);

	bool IsPositionValidForPillar(Cyrotor.Unity.Game.Empire empire, WorldPosition position);

	int GetActiveRange(StaticString pillarDefinitionName, Empire empire);

	IEnumerable<WorldEffectDefinition> GetActiveWorldEffectDefinitions(StaticString pillarDefinitionName, Empire empire);
}
