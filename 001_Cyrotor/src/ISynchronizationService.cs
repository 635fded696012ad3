/*
 * Declares a synchronization state change event and a notify method whose parameters match the
 * EventHandler signature.
 */
using System;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Messaging;

public interface ISynchronizationService : IService
{
	event EventHandler<SynchronizationStateChangedArgs> SynchronizationStateChanged;

	void NotifySynchronizationStateChanged(object sender, SynchronizationStateChangedArgs e);
}
