using UnityEngine;

/// <summary>
/// The rotations of the directions of the world's tiles.
/// </summary>
public static class WorldOrientationExtension
{
	/// <summary>
	/// Gives the rotation that turns the scene's forward (north) to the direction: east is a
	/// quarter turn, and each next direction (clockwise) a sixth of a turn further.
	/// </summary>
	public static Quaternion ToQuaternion(this WorldOrientation worldOrientation)
	{
		return Quaternion.AngleAxis(90f + 60f * (int)worldOrientation, Vector3.up);
	}
}
