/*
 * Static helpers that evaluate quadratic and cubic Bézier curves, returning either a point or the
 * first derivative for given control points and a parameter t.
 */
using UnityEngine;

public static class Bezier
{
	public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
	{
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;

		// The quadratic weights sum to one, so the point is a blend of the three controls; at t =
		// 0.5 the weights are 0.25, 0.5 and 0.25.
		return p0 * (oneMinusT * oneMinusT) + p1 * (2f * oneMinusT * t) + p2 * (t * t);
	}

	public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, float t)
	{
		return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
	}

	public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;

		return p0 * (oneMinusT * oneMinusT * oneMinusT) + p1 * (3f * oneMinusT * oneMinusT * t) + p2 * (3f * oneMinusT * t * t) + p3 * (t * t * t);
	}

	public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		// At t = 0 only 3(p1 - p0) remains, so the tangent at the start points from p0 toward p1.
		return 3f * oneMinusT * oneMinusT * (p1 - p0) + 6f * oneMinusT * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
}
