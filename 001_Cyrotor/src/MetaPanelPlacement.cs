/*
 * Shows a caption under a world placement cursor. The caption text is localized, and the caption's
 * shape is sized and centred to fit the text. A cursor whose caption can change raises
 * CaptionChanged, which replays the panel's modifiers and redraws. Bind stores the cursor, and
 * Unbind detaches the handler and forgets it.
 */
using Cyrotor.Unity.Gui;
using System;
using System.Collections;
using UnityEngine;

public class MetaPanelPlacement : MetaPanel
{
	public AgePrimitiveLabel PlacementCaption;

	public AgeTransform WidthShape;

	public IWorldPlacementCursorWithCaption WorldPlacementCursorWithCaption { get; private set; }

	public override AgeTransform GetTooltipAnchor()
	{
		return base.AgeTransform.GetComponent<AgeTransform>();
	}

	public override AgeTooltipAnchorMode GetTooltipAnchorMode()
	{
		return AgeTooltipAnchorMode.DOCK_LEFT_VERTICAL_CENTER;
	}

	public override void Bind(params object[] parameters)
	{
		base.Bind(parameters);
		if (parameters.Length == 0)
		{
			return;
		}
		// Any other parameter leaves the previously stored cursor and its subscription in place
		// and only logs a warning.
		if (parameters[0] is IWorldPlacementCursorWithCaption)
		{
			this.WorldPlacementCursorWithCaption = (parameters[0] as IWorldPlacementCursorWithCaption);
			if (this.WorldPlacementCursorWithCaption is IWorldPlacementCursorWithDynamicCaption)
			{
				(this.WorldPlacementCursorWithCaption as IWorldPlacementCursorWithDynamicCaption).CaptionChanged += this.OnCursorCaptionChanged;
			}
		}
		else
		{
			Cyrotor.Diagnostics.LogWarning("Unable to retrieve cursor caption in MetaPanelPlacement");
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// RefreshContent needs a bound cursor, since it reads that cursor's caption text.
		this.PlacementCaption.Text = AgeLocalizer.Instance.LocalizeString(this.WorldPlacementCursorWithCaption.CaptionText);
		this.WidthShape.Width = this.PlacementCaption.Font.ComputeTextWidth(this.PlacementCaption.Text, false, false);
		// A negative offset of half the width centres the shape on its anchor. For example, text
		// 120 pixels wide gives a width of 120 and an offset of -60.
		this.WidthShape.PixelOffsetLeft = -0.5f * this.WidthShape.Width;
	}

	public override void Unbind()
	{
		if (this.WorldPlacementCursorWithCaption != null)
		{
			if (this.WorldPlacementCursorWithCaption is IWorldPlacementCursorWithDynamicCaption)
			{
				(this.WorldPlacementCursorWithCaption as IWorldPlacementCursorWithDynamicCaption).CaptionChanged -= this.OnCursorCaptionChanged;
			}
			this.WorldPlacementCursorWithCaption = null;
		}
		base.Unbind();
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	private void OnCursorCaptionChanged(object sender, EventArgs e)
	{
		// Resetting and then restarting the modifiers replays their effect from the start on each
		// caption change. This happens only when modifiers exist and play automatically.
		if (base.AgeTransform.HasModifiers && base.autoPlayModifiers)
		{
			base.AgeTransform.ResetAllModifiers(true, false);
			base.AgeTransform.StartAllModifiers(true, false);
		}
		this.RefreshContent();
	}
}
