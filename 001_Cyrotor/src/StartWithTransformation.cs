using System.Collections;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// A prop's transformation that applies when the prop starts in the world view: it is given a
/// random value and the tile the prop stands on. A placement that has no behaviour uses the
/// transformation's matrix form, from its instance that is not a behaviour.
/// </summary>
public abstract class StartWithTransformation : Behaviour
{
	public abstract void ApplyTransformation(int randomValue, WorldPosition worldPosition);

	public abstract Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix);

	public abstract StartWithTransformationNotABehaviour CreateStartWithTransformationNotABehaviourInstance();

	protected override IEnumerator Start()
	{
		yield return base.Start();
		IViewService viewService = Services.GetService<IViewService>();
		WorldView worldView = (viewService == null) ? null : (viewService.CurrentView as WorldView);
		IGlobalPositionningService globalPositionningService = (worldView == null || worldView.CurrentWorldViewTechnique == null) ? null : worldView.CurrentWorldViewTechnique.GetService<IGlobalPositionningService>();
		if (globalPositionningService != null)
		{
			this.ApplyTransformation(Random.Range(0, int.MaxValue), globalPositionningService.GetWorldPosition(base.transform.position));
		}
	}
}
