/*
 * Declares a publication task exposing processed and total byte counts, change notes, Steam UGC
 * update status and the module.
 */
using Cyrotor.Interop.Steamworks;
using Cyrotor.Unity.Runtime;

public interface IRuntimeModulePublicationTask : IRuntimeModuleTask
{
	ulong BytesProcessed { get; }

	ulong BytesTotal { get; }

	string ChangeNotes { get; }

	SteamUGC.EItemUpdateStatus ItemUpdateStatus { get; }

	RuntimeModuleEx RuntimeModule { get; }
}
