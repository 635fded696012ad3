using System.Collections;
using UnityEngine;

/// <summary>
/// A line of the console. While the console is discreet, a new line shows for a while and then
/// fades out, and the older ones stay hidden; when it is not, every line shows.
/// </summary>
public class ConsoleLine : MonoBehaviour
{
	/// <summary>
	/// How long, in seconds, a new line shows in a discreet console.
	/// </summary>
	public const float ShowDuration = 5f;

	public AgePrimitiveLabel Label;

	private Coroutine fading;

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void ShowAndFade()
	{
		this.ResetNonDiscreet();
		this.fading = base.StartCoroutine(this.FadeOut());
	}

	public void ResetDiscreet()
	{
		this.StopFading();
		this.AgeTransform.Alpha = 0f;
	}

	public void ResetNonDiscreet()
	{
		this.StopFading();
		this.AgeTransform.Alpha = 1f;
	}

	private void StopFading()
	{
		if (this.fading != null)
		{
			base.StopCoroutine(this.fading);
			this.fading = null;
		}
	}

	private IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(ConsoleLine.ShowDuration);
		this.AgeTransform.Alpha = 0f;
		this.fading = null;
	}
}
