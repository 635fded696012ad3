/*
 * Draws a horizontal gauge between a min and max value, with a main bar running from zero to the
 * future value and a second segment covering the gap between current and future values. Init must
 * run before RefreshContent, since the offsets divide by max minus min. The main bar and threshold
 * marker take the positive color when the future value is zero or above and the negative color
 * below zero.
 */
using UnityEngine;

public class GaugeWithDiff : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgePrimitiveImage CurrentGauge;

	public AgePrimitiveImage FutureDiffGauge;

	public AgePrimitiveImage ThresholdMarker;

	private float minValue;

	private float maxValue;

	private Color positiveColor;

	private Color negativeColor;

	public void Init(float minValue, float maxValue, Color positiveColor, Color negativeColor)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.positiveColor = positiveColor;
		this.negativeColor = negativeColor;
	}

	public void RefreshContent(float currentValue, float diffValue)
	{
		// Both values are clamped first, so with min -10 and max 10, current 8 and diff 5 give
		// future 10 and a shown diff of 2.
		float futureValue = Mathf.Clamp(currentValue + diffValue, this.minValue, this.maxValue);
		currentValue = Mathf.Clamp(currentValue, this.minValue, this.maxValue);
		diffValue = futureValue - currentValue;
		// The diff segment is hidden when clamping leaves no change.
		this.FutureDiffGauge.AgeTransform.Visible = (diffValue == 0f ? false : true);
		// Zero is the pivot: the bar grows right from zero for non-negative futures and left from
		// zero for negative ones.
		if (futureValue >= 0f)
		{
			this.CurrentGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(0f);
			this.CurrentGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(futureValue);
			this.CurrentGauge.TintColor = this.positiveColor;
			this.ThresholdMarker.TintColor = this.positiveColor;
			if (diffValue > 0f)
			{
				this.FutureDiffGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(currentValue);
				this.FutureDiffGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(futureValue);
				return;
			}
			if (diffValue < 0f)
			{
				this.FutureDiffGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(futureValue);
				this.FutureDiffGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(currentValue);
				return;
			}
		}
		else
		{
			this.CurrentGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(0f);
			this.CurrentGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(futureValue);
			this.CurrentGauge.TintColor = this.negativeColor;
			this.ThresholdMarker.TintColor = this.negativeColor;
			if (diffValue > 0f)
			{
				this.FutureDiffGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(currentValue);
				this.FutureDiffGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(futureValue);
				return;
			}
			if (diffValue < 0f)
			{
				this.FutureDiffGauge.AgeTransform.PixelOffsetLeft = this.ToOffsetLeft(futureValue);
				this.FutureDiffGauge.AgeTransform.PixelOffsetRight = this.ToOffsetRight(currentValue);
				return;
			}
		}
	}

	private float ToOffsetLeft(float value)
	{
		// Maps a value to its fraction of the range; with width 200, min -10 and max 10, value 0
		// gives ratio 0.5 and a left offset of 100.
		float ratio = (value - this.minValue) / (this.maxValue - this.minValue);
		return this.AgeTransform.Width * ratio;
	}

	private float ToOffsetRight(float value)
	{
		float ratio = (value - this.minValue) / (this.maxValue - this.minValue);
		// The right offset is the width past the value, so value 0 in the same example also gives
		// 100.
		return this.AgeTransform.Width * (1f - ratio);
	}
}
