/*
 * Lays out one infiltration action level in a list: a title with the level number, a generated
 * description, and an optional cost line, resizing itself to fit. Initialize must run before Show,
 * because Show uses the stored GUI service and the AgeTransform fetched there.
 */
using System;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class InfiltrationActionItem : Cyrotor.Unity.Framework.Behaviour
{
    public AgePrimitiveLabel InfiltrationActionTitle;
    public AgePrimitiveLabel InfiltrationActionDescription;

    public AgeTransform CostGroup;
    public AgePrimitiveLabel CostTitle;
    public AgePrimitiveLabel CostValue;

    private IGuiService guiService;
    #region Public properties
    public AgeTransform AgeTransform { get; private set; }
    #endregion

    #region Public methods
    public void Initialize(IGuiService guiService)
    {
        this.guiService = guiService;
        this.AgeTransform = GetComponent<AgeTransform>();
    }

    public void Show(Empire activeEmpire, InfiltrationAction infiltrationAction, GuiInfiltrationActionGroup group, int index)
    {
        GuiElement element;
        GuiInfiltrationActionGroup.ComputeInfiltrationActionGuiElement(guiService, infiltrationAction, out element);
        this.InfiltrationActionDescription.AgeTransform.Height = 0f;
        this.InfiltrationActionTitle.Text = AgeLocalizer.Instance.LocalizeString("%EffectPerLevelTitle").Replace("$LevelNumber", infiltrationAction.Level.ToString());
        this.InfiltrationActionDescription.Text = GuiInfiltrationActionGroup.GenerateInfiltrationElementDescription(activeEmpire, infiltrationAction, element);
        // The description is sized to its wrapped lines; for example, 3 lines at a line height of
        // 16 give a height of 48.
        this.InfiltrationActionDescription.AgeTransform.Height = (float)this.InfiltrationActionDescription.Font.LineHeight * this.InfiltrationActionDescription.TextLines.Count;
        // The cost group sits directly under the title and the description, and the item's height
        // first ends there.
        this.CostGroup.Y = this.InfiltrationActionTitle.AgeTransform.Height + this.InfiltrationActionDescription.AgeTransform.Height;
        this.AgeTransform.Height = this.CostGroup.Y;

        this.CostGroup.Visible = false;
        // index must be a valid position in the group's cost strings. When there is a cost, the
        // item grows by the cost title's height.
        if (!string.IsNullOrEmpty(group.InfiltrationActionCostString[index]))
        {
            this.CostValue.Text = group.InfiltrationActionCostString[index];
            this.AgeTransform.Height += this.CostTitle.AgeTransform.Height;
            this.CostGroup.Visible = true; ;
        }
        else
        {
            this.CostValue.Text = string.Empty;
        }
    }
    #endregion
}
