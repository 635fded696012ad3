using System.Collections;
using System.IO;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The initial state: waits until every manager of the scene has bound its services, loads the
/// databases, then goes on to the DLC 12 trailer.
/// </summary>
public class RuntimeState_Bootstrapper : FiniteState
{
	public override IEnumerator Begin(params object[] parameters)
	{
		Diagnostics.Log("[Runtime] Bootstrapper: waiting for the services...");
		while (!Cyrotor.Unity.Framework.Application.ServicesBound)
		{
			yield return null;
		}

		Databases.Load(Path.Combine(UnityEngine.Application.dataPath, "Databases"));
		base.PostStateChange(typeof(RuntimeState_DownloadableContent12Trailer));
	}
}
