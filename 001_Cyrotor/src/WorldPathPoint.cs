/*
 * Colours a path point's body and outline renderers and pulses the outline's alpha with an
 * animation curve whose wrap mode comes from a serialized setting. Colorize sets the colours, and
 * Update keeps animating the alpha until the outline is missing or hidden, then disables the
 * component.
 */
using Cyrotor.Unity.Framework;
using UnityEngine;

public class WorldPathPoint : Behaviour
{
	[SerializeField]
	private Renderer pointRenderer;

	[SerializeField]
	private Renderer outlineRenderer;

	[SerializeField]
	private AnimationCurve outlineAlphaAnimation;

	[SerializeField]
	private WrapMode outlineAnimationWrapMode = WrapMode.PingPong;

	public void Colorize(Color pointColor, Color outlineColor)
	{
		if (pointRenderer != null && pointRenderer.material != null)
		{
			// Keeps the point material's current alpha and takes only RGB from pointColor.
			Color color = new Color(pointColor.r, pointColor.g, pointColor.b, pointRenderer.material.color.a);
			pointRenderer.material.color = color;
		}
		if (outlineRenderer != null && outlineRenderer.material != null)
		{
			Color color = new Color(pointColor.r, pointColor.g, pointColor.b, outlineRenderer.material.color.a);
			outlineRenderer.material.color = outlineColor;
			// Passing Color.clear, which is transparent black, hides the outline, and Update then
			// disables this component on its next frame.
			outlineRenderer.enabled = outlineColor != Color.clear;
		}
	}

	private void OnEnable()
	{
		// Both wrap modes are set so that Evaluate(Time.time) keeps cycling past the curve's last
		// key; with the default PingPong the alpha bounces back and forth.
		outlineAlphaAnimation.preWrapMode = outlineAnimationWrapMode;
		outlineAlphaAnimation.postWrapMode = outlineAnimationWrapMode;
	}

	private void Update()
	{
		if (outlineRenderer == null || outlineRenderer.material == null || outlineAlphaAnimation == null || !outlineRenderer.enabled)
		{
			// Disabling stops further Update calls; Colorize re-enables the renderer but never
			// this component.
			base.enabled = false;
			return;
		}
		Color color = outlineRenderer.material.color;
		float a = outlineAlphaAnimation.Evaluate(Time.time);
		outlineRenderer.material.color = new Color(color.r, color.g, color.b, a);
	}
}
