/*
 * Declares an AI repository that accepts SynchronousJob registrations and reports whether it is
 * empty.
 */
using Cyrotor.Unity.Framework;

public interface ISynchronousJobRepositoryAIHelper : IService
{
	bool IsEmpty { get; }

	void RegisterSynchronousJob(SynchronousJob job);
}
