/*
 * Fills one icon and its tooltip for a battle effect: the small icon and the localized title,
 * then, for battle-action effects, a suffix holding the remaining round count, and finally a blank
 * line followed by the localized description.
 */
using Cyrotor;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BattleEffectItem : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgePrimitiveImage Icon;

	public void RefreshContent(GuiBattleEffect guiBattleEffect)
	{
		this.Icon.Image = guiBattleEffect.GetImageTexture(GuiPanel.IconSize.Small);
		this.AgeTransform.AgeTooltip.Content = AgeLocalizer.Instance.LocalizeString(guiBattleEffect.Title);
		if (guiBattleEffect is GuiBattleEffect_BattleAction)
		{
			GuiBattleEffect_BattleAction guiBattleEffect_BattleAction = guiBattleEffect as GuiBattleEffect_BattleAction;
			this.AgeTransform.AgeTooltip.Content += string.Format(" ({0} \\7708\\)", guiBattleEffect_BattleAction.BattleEffectInstruction.RemainingRound);
		}
		this.AgeTransform.AgeTooltip.Content = this.AgeTransform.AgeTooltip.Content + "\n \n" + AgeLocalizer.Instance.LocalizeString(guiBattleEffect.Description);
	}
}
