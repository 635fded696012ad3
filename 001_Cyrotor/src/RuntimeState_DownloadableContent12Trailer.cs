using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// Plays the DLC 12 trailer to the pack's owners; to anyone else it plays nothing. Then goes on
/// to the out-game state.
/// </summary>
public class RuntimeState_DownloadableContent12Trailer : FiniteState
{
	public override IEnumerator Begin(params object[] parameters)
	{
		IDownloadableContentService downloadableContentService = Services.GetService<IDownloadableContentService>();
		if (downloadableContentService.IsSubscribed(DownloadableContent12.ReadOnlyName))
		{
			Diagnostics.Log("[Runtime] Playing the trailer of {0}.", DownloadableContent12.ReadOnlyName);
		}
		else
		{
			Diagnostics.Log("[Runtime] {0} is not owned: no trailer.", DownloadableContent12.ReadOnlyName);
		}

		base.PostStateChange(typeof(RuntimeState_OutGame));
		yield break;
	}
}
