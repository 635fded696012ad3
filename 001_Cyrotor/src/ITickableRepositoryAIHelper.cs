/*
 * Declares an AI repository where ITickable objects are registered and unregistered.
 */
using Cyrotor.Unity.Framework;

public interface ITickableRepositoryAIHelper : IService
{
    void Register(ITickable tickable);

    void Unregister(ITickable tickable);
}
