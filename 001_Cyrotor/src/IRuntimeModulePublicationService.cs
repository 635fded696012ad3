/*
 * Declares module publication. Publish takes a module, change notes and an optional callback, and
 * returns a bool. Progress, submission and failure events report on publication, and the current
 * task is exposed.
 */
using System;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Runtime;

public interface IRuntimeModulePublicationService : IService
{
	event EventHandler<RuntimeModulePublicationProgressEventArgs> RuntimeModulePublicationProgress;

	event EventHandler<RuntimeModulePublicationSubmitedEventArgs> RuntimeModulePublicationSubmited;

	event EventHandler<RuntimeModulePublicationSubmitionFailedEventArgs> RuntimeModulePublicationSubmitionFailed;

	IRuntimeModulePublicationTask CurrentRuntimeModulePublicationTask { get; }

    bool Publish(RuntimeModuleEx runtimeModule, string changeNotes, RuntimeModulePublicationEventHandler callback = null);
}
