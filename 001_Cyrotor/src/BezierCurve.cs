/*
 * Holds the four local-space control points of one cubic Bézier curve and returns world-space
 * points, velocities and directions along it by passing them through the static Bezier evaluators.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
	public Vector3[] points;

	public Vector3 GetPoint(float t)
	{
		return base.transform.TransformPoint(Bezier.GetPoint(this.points[0], this.points[1], this.points[2], this.points[3], t));
	}

	public Vector3 GetVelocity(float t)
	{
		// Transforming the derivative as a point and then subtracting the object's position
		// cancels the translation, leaving the vector rotated and scaled into world space.
		return base.transform.TransformPoint(Bezier.GetFirstDerivative(this.points[0], this.points[1], this.points[2], this.points[3], t)) - base.transform.position;
	}

	public Vector3 GetDirection(float t)
	{
		return this.GetVelocity(t).normalized;
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, which seeds four
	/// points spaced one unit apart on x.
	/// </summary>
	public void Reset()
	{
		this.points = new Vector3[]
		{
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
		};
	}
}
