using UnityEngine;

/// <summary>
/// The matrix form of a start transformation, for a placement that has no behaviour.
/// </summary>
public abstract class StartWithTransformationNotABehaviour
{
	public abstract Matrix4x4 ApplyTransformationToMatrix(int randomValue, Matrix4x4 matrix, WorldPosition worldPosition);
}
