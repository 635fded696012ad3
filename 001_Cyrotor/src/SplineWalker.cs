/*
 * Moves its object along a BezierCurve over duration seconds, either stopping at the end, looping,
 * or going back and forth, and can turn the object to face along the curve.
 */
using System;

using UnityEngine;

public class SplineWalker : MonoBehaviour
{
	public BezierCurve spline;

	public float duration;

	public float delay;

	public bool lookForward;

	public SplineWalkerMode mode;

	private float progress;

	private bool goingForward = true;

	private void Start()
	{
		Animator anim = GetComponent<Animator>();
		// Starting the animator at a random normalized time keeps several walkers from animating
		// in step.
		anim.Play(0, -1, UnityEngine.Random.value);
		
		// A negative start acts as the delay, because GetPoint clamps t; with delay 30 and
		// duration 10, progress starts at -0.5 and takes 5 seconds to reach 0.
		progress = delay /60 * -1;
	}

	private void Update()
	{
		if (this.goingForward)
		{
			this.progress += Time.deltaTime / this.duration;
			if (this.progress > 1f)
			{
				if (this.mode == SplineWalkerMode.Once)
				{
					this.progress = 1f;
				}
				else if(mode == SplineWalkerMode.Loop)
                {
					// Subtracting one keeps the overshoot, so 1.02 becomes 0.02.
					progress--;
                }
				else
				{
					// Any mode other than Once or Loop reflects the overshoot and reverses, so
					// 1.02 becomes 0.98.
					this.progress = 2f - this.progress;
					this.goingForward = false;
				}
			}
		}
		else
		{
			this.progress -= Time.deltaTime / this.duration;
			if (this.progress < 0f)
			{
				// Reflecting at zero likewise turns -0.03 into 0.03 and resumes forward travel.
				this.progress = -this.progress;
				this.goingForward = true;
			}
		}
		Vector3 point = this.spline.GetPoint(this.progress);
		base.transform.localPosition = point;
		if (this.lookForward)
		{
			base.transform.LookAt(point + this.spline.GetDirection(this.progress));
		}
	}
}
