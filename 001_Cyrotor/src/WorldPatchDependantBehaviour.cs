/*
 * Base class for behaviours tied to a world patch. Its static helper calls the virtual
 * ClearContentASAP, which does nothing by default, on every such component under a GameObject,
 * inactive ones included.
 */
using Cyrotor;
using Cyrotor.Gui;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;

public class WorldPatchDependantBehaviour : Behaviour
{
	~WorldPatchDependantBehaviour()
	{
	}

	public static void ClearContentASAP(UnityEngine.GameObject gameObject)
	{
		if (gameObject != null)
		{
			WorldPatchDependantBehaviour[] componentsInChildren = gameObject.GetComponentsInChildren<WorldPatchDependantBehaviour>(includeInactive: true);
			if (componentsInChildren != null)
			{
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					componentsInChildren[i].ClearContentASAP();
				}
			}
		}
	}

	public virtual void ClearContentASAP()
	{
	}
}
