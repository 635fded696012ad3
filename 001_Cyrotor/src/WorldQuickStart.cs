/*
 * Waits one second after start, then asks the view service to switch to the world view.
 */
using System.Collections;

using UnityEngine;

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;

public class WorldQuickStart : Behaviour
{
	protected override IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);

		IViewService viewService = Services.GetService<IViewService>();
		// The view service must already be registered by then, which the assertion checks.
		Diagnostics.Assert(viewService != null);

		viewService.PostViewChange(typeof(WorldView));

		yield return null;
	}
}
