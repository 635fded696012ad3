using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;

using UnityEngine;

/// <summary>
/// Floating marker that animates one health change: it rises for a heal, drops for a hit, fades
/// out, and takes its icon and tint from the GUI element for the hit kind. Load must be called
/// before Show.
/// </summary>
public class HealthChangeAnimation : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// The AgeTransform component to control.
    /// </summary>
    public AgeTransform AgeTransform;

    /// <summary>
    /// Image containing the Health background
    /// </summary>
    public AgePrimitiveImage HealthBackground;

    /// <summary>
    /// Label containing the health change number
    /// </summary>
    public AgePrimitiveLabel HealthLabel;

    /// <summary>
    /// Image containing the info icon of the hit
    /// </summary>
    public AgePrimitiveImage HitInfoImage;

    /// <summary>
    /// Image containing the info icon of the heal
    /// </summary>
    public AgePrimitiveImage HealInfoImage;

    /// <summary>
    /// The animation modifier for all entities.
    /// </summary>
    public AgeModifierPosition GeneralPositionModifier;

    /// <summary>
    /// The alpha animation modifier for all entities.
    /// </summary>
    public AgeModifierAlpha GeneralAlphaModifier;

    /// <summary>
    /// Flash image for health change
    /// </summary>
    public AgePrimitiveImage HealthChangeFlash;

    /// <summary>
    /// Flash image for hit info
    /// </summary>
    public AgePrimitiveImage HitInfoFlash;

    /// <summary>
    /// Flash image for heal info
    /// </summary>
    public AgePrimitiveImage HealInfoFlash;

    /// <summary>
    /// Alpha modifier for flash images
    /// </summary>
    public AgeModifierAlpha FlashAlphaModifier;

    private IGuiPanelHelper guiPanelHelper;

    #endregion Fields

    #region Methods

    /// <summary>
    /// Show the given health change information to the player
    /// </summary>
    /// <param name="healthValue">Unit health value after modification</param>
    /// <param name="healthDifference">The amount of modified health</param>
    public void Show(float healthValue, float healthDifference, int attackingHitInfo, StaticString iconSize)
    {
        AgeTransform.Alpha = 1f;

        // The label is built from the health before and after the change, and healthValue is
        // already the value after it.
        HealthLabel.Text = BattleHealthStatus.HealthVariationAnimation.FormatHealthVariation(healthValue - healthDifference, healthValue);

        // A positive difference is a heal and anything else, including zero, is a hit. The label
        // moves to the bottom, the background flips and only the heal icon stays visible.
        if (healthDifference > 0)
        {
            HealthLabel.AgeTransform.AttachTop = false;
            HealthLabel.AgeTransform.AttachBottom = true;
            HealthBackground.FlipVertical = true;
            HealthChangeFlash.FlipVertical = true;
            HitInfoImage.AgeTransform.Visible = false;
            HealInfoImage.AgeTransform.Visible = true;
        }
        else
        {
            HealthLabel.AgeTransform.AttachTop = true;
            HealthLabel.AgeTransform.AttachBottom = false;
            HealthBackground.FlipVertical = false;
            HealthChangeFlash.FlipVertical = false;
            HitInfoImage.AgeTransform.Visible = true;
            HealInfoImage.AgeTransform.Visible = false;
        }

        if (healthDifference > 0)
        {
            // A heal plays the position animation in reverse from its end Y, so the marker moves
            // the opposite way to a hit.
            GeneralPositionModifier.AgeTransform.Y = GeneralPositionModifier.EndY;
            GeneralPositionModifier.StartAnimationReverse();
        }
        else
        {
            GeneralPositionModifier.AgeTransform.Y = GeneralPositionModifier.StartY;
            GeneralPositionModifier.StartAnimation();
        }

        // The alpha modifiers are reset before they start, so a marker shown again replays from
        // the beginning.
        GeneralAlphaModifier.AgeTransform.Alpha = 0f;
        GeneralAlphaModifier.StartAnimation();

        FlashAlphaModifier.AgeTransform.Alpha = 1;
        FlashAlphaModifier.StartAnimation();

        //Update icon
        GuiElement guiElement = null;
        // The GUI element is chosen from the icon that was just made visible. A hit uses "HitInfo"
        // plus the hit index, for example index 2 gives "HitInfo2". A heal always uses
        // "HealInfo0".
        if (HitInfoImage.AgeTransform.Visible)
        {
            if (!this.guiPanelHelper.TryGetGuiElement(string.Concat("HitInfo", attackingHitInfo), out guiElement))
                return;
        }
        else if (HealInfoImage.AgeTransform.Visible)
        {
            if (!this.guiPanelHelper.TryGetGuiElement("HealInfo0", out guiElement))
                return;
        }
        else
            return;

        // If any lookup fails the method returns early, and the previous icon and tint stay in
        // place while the animation still plays.
        if (!this.guiPanelHelper.TryGetTextureFromIcon(guiElement, iconSize, out Texture2D icon))
            return;

        ExtendedGuiElement extendedGuiElement = guiElement as ExtendedGuiElement;
        if (extendedGuiElement == null)
            return;

        HealthBackground.TintColor = (Color)extendedGuiElement.Color;

        if (HitInfoImage.AgeTransform.Visible)
        {
            HitInfoImage.Image = icon;
            HitInfoFlash.Image = icon;
        }
        else if (HealInfoImage.AgeTransform.Visible)
        {
            HealInfoImage.Image = icon;
            HealInfoFlash.Image = icon;
        }
    }

    /// <summary>
    /// Hide the animation
    /// </summary>
    public void Hide()
    {
        // The modifiers jump to their end state so that a stopped animation does not fade the
        // marker back in.
        GeneralAlphaModifier.ResetToEnd();
        FlashAlphaModifier.ResetToEnd();
        AgeTransform.Alpha = 0f;
    }

    /// <summary>
    /// Load the default gui panel helper
    /// </summary>
    public void Load()
    {
        this.guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
        Diagnostics.Assert(this.guiPanelHelper != null);
    }

    /// <summary>
    /// Unload the default gui panel helper
    /// </summary>
    public void Unload()
    {
        this.guiPanelHelper = null;
    }

    #endregion Methods
}
