/*
 * Fills one row of a player completion list with the empire logo, tinted in the empire's colour,
 * and the player's name truncated to fit the leader label.
 */
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;

public class FeatureRewardPlayerCompletionItem : Cyrotor.Unity.Framework.Behaviour
{
    public AgePrimitiveImage EmpireIcon;
    public AgePrimitiveLabel EmpireLeader;
    public AgePrimitiveLabel EmpireStatus;

    private string temp = string.Empty;

    #region Public methods
    public void RefreshContent(Player player, Empire playerEmpire, IGuiPanelHelper helper)
    {
        GuiEmpire guiEmpire = new GuiEmpire(player.Empire);
        this.EmpireIcon.Image = guiEmpire.GetImageTexture(GuiPanel.IconSize.LogoSmall, playerEmpire);
        this.EmpireIcon.TintColor = guiEmpire.Color;
        // The truncated name is written into the reused temp field and then copied into the label.
        AgeUtils.TruncateString(player.LocalizedName, this.EmpireLeader, out this.temp, '.');
        this.EmpireLeader.Text = this.temp;
        this.EmpireLeader.TintColor = player.Empire.Color;
    }
    #endregion
}
