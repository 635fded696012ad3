/*
 * Shows one diplomatic relation score modifier as a title key built from its name, next to its
 * formatted total value.
 */
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class FeatureItemRelationScoreModifier : MonoBehaviour
{
    #region Fields
    public AgePrimitiveLabel Title;
    public AgePrimitiveLabel Value;
    public AgePrimitiveImage TrendIcon;
    #endregion

    #region Public methods
    public void SetContent(DiplomaticRelationScore.ModifiersData modifiersData, IGuiPanelHelper helper)
    {
        // The title is set to a localization key of the form %<Name>Title, built from the modifier
        // name.
        this.Title.Text = string.Format("%{0}Title", modifiersData.Name);
        this.Value.Text = GuiFormater.FormatGui(modifiersData.TotalValue, false, false, true, 1);
    }
    #endregion

}
