using System;

/// <summary>
/// A layer of the world view, as the layer service gives it by type or by name: what shows over
/// the world at a zoom, fading in and out (its opacity), which its listeners are told.
/// </summary>
public class Layer
{
	public event EventHandler FadeInBegin;

	public event EventHandler FadeOutComplete;

	public float Opacity { get; private set; }

	public bool IsFadedIn { get; private set; }

	/// <summary>
	/// Nothing is drawn, so the fade ends as it begins.
	/// </summary>
	public void FadeIn()
	{
		this.IsFadedIn = true;
		if (this.FadeInBegin != null)
		{
			this.FadeInBegin(this, EventArgs.Empty);
		}
		this.Opacity = 1f;
	}

	public void FadeOut()
	{
		this.IsFadedIn = false;
		this.Opacity = 0f;
		if (this.FadeOutComplete != null)
		{
			this.FadeOutComplete(this, EventArgs.Empty);
		}
	}
}
