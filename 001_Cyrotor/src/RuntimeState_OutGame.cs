using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// Out of any game: goes on to the lobby.
/// </summary>
public class RuntimeState_OutGame : FiniteState
{
	public override IEnumerator Begin(params object[] parameters)
	{
		Diagnostics.Log("[Runtime] Out of game.");
		base.PostStateChange(typeof(RuntimeState_Lobby));
		yield break;
	}
}
