using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;

/// <summary>
/// Simulation repository to store and manage all the AIData used by trades (use by all ITradable)
/// </summary>
public interface ITradeDataRepository : IService
{
    AIData_Tradable GetAIData(GameEntityGUID tradabelGuid);

    /// <summary>
    /// Typed lookup; T must derive from AIData_Tradable.
    /// </summary>
    T GetAIData<T>(GameEntityGUID tradabelGuid) where T : AIData_Tradable;

    bool TryGetAIData(GameEntityGUID tradabelGuid, out AIData_Tradable aiData);

    /// <summary>
    /// Typed Try form; T must derive from AIData_Tradable.
    /// </summary>
    bool TryGetAIData<T>(GameEntityGUID tradabelGuid, out T aiData) where T : AIData_Tradable;
}
