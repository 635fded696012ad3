/*
 * Service that looks up AI data by empire index and can display statistics.
 */
using Cyrotor.Unity.Framework;

public interface IAIEmpireDataAIHelper : IService
{
	bool TryGet(int empireIndex, out AIEmpireData empireInfo);

	void DisplayStats();
}
