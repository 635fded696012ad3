using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// The lobby, where a game is set up.
/// </summary>
public class RuntimeState_Lobby : FiniteState
{
	public override IEnumerator Begin(params object[] parameters)
	{
		Diagnostics.Log("[Runtime] In the lobby.");
		yield break;
	}
}
