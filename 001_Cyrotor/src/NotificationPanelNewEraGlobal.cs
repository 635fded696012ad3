/*
 * Shows the global new-era notification, listing everything the era unlocked. OnShow sets the
 * header and formats the description from the event's GUI element. It takes the immersive image
 * from the first unlock in the "WonderMedal" category. It then makes one table row per unlock from
 * the row prefab and fills each row through SetupNewEraGlobalUnlock. The auto-popup toggle is
 * bound to the global new-era setting.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System.Linq;
using UnityEngine;

public class NotificationPanelNewEraGlobal : NotificationPanelBase
{
	#region Prefab variables
	public AgePrimitiveLabel			Description;

	public AgeControlScrollView			GlobalUnlocksScrollView;
	public AgeTransform					GlobalEraUnlocksTable;
	public UnityEngine.Transform		GlobalEraUnlockPrefab;
	#endregion

	#region Utility methods
	protected override void DefineAutoPopupStatus()
	{
		base.DefineAutoPopupStatus();
		this.autoPopupToggle.State = this.guiNotificationSettingsService.AutoPopupNotificationNewEraGlobal;
	}
	#endregion

	#region Event handlers 
	protected override void OnSwitchAutoPopupCB(GameObject obj)
	{
		this.guiNotificationSettingsService.AutoPopupNotificationNewEraGlobal = this.autoPopupToggle.State;
		base.DefineAutoPopupStatus();
	}
	#endregion

    #region Overrides 
    protected override IEnumerator OnShow(params object[] parameters)
    {
        yield return base.OnShow(parameters);
        // Unlike the other panels here, only guiNotification is checked, not notificationItem.
        if (this.guiNotification != null)
        {
            this.SetHeader();
            GuiNotificationNewEraGlobal guiNotificationNewEraGlobal = this.guiNotification as GuiNotificationNewEraGlobal;
            // With no unlock list, nothing beyond the header is filled.
            if (guiNotificationNewEraGlobal != null && guiNotificationNewEraGlobal.Unlocks != null)
            {
                GuiElement guiElement;
                if (base.GuiService.GuiPanelHelper.TryGetGuiElement(this.guiNotification.RaisedEvent.EventName, out guiElement))
                {
                    this.Description.Text = guiNotificationNewEraGlobal.FormatDescription(guiElement.Description, base.GuiService);
                }

                // Only the first WonderMedal unlock supplies the image; if there is none, the
                // image is left unchanged.
                GuiNotificationNewEraGlobal.Unlock medalUnlock = guiNotificationNewEraGlobal.Unlocks.FirstOrDefault(unlock => unlock.Category == "WonderMedal");
                if (medalUnlock != null)
                {
                    if (base.GuiService.GuiPanelHelper.TryGetGuiElement(medalUnlock.Definition, out guiElement))
                    {
                        Texture2D resource;
                        if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.MoodVictory, out resource))
                        {
                            base.ImmersiveImage.Image = resource;
                        }
                    }
                }

                // Rows are reserved for the number of unlocks before the refresh, which then calls
                // SetupNewEraGlobalUnlock for each unlock with its row and index.
                this.GlobalEraUnlocksTable.ReserveChildren<GuiNotificationNewEraGlobal.Unlock>(guiNotificationNewEraGlobal.Unlocks.Count<GuiNotificationNewEraGlobal.Unlock>(), this.GlobalEraUnlockPrefab, "Item");
                this.GlobalEraUnlocksTable.RefreshChildrenIList<GuiNotificationNewEraGlobal.Unlock>(guiNotificationNewEraGlobal.Unlocks, new AgeTransform.RefreshTableItem<GuiNotificationNewEraGlobal.Unlock>(this.SetupNewEraGlobalUnlock), true, false);
            }
        }
    }
    
    #endregion

    #region Table refreshing methods
    /// <summary>
    /// Fills one row: the name comes from the unlock's GUI element, and its tooltip takes the
    /// element name as content, the category as class and the quest as client data. If no element
    /// is found, the row is left untouched.
    /// </summary>
    private void SetupNewEraGlobalUnlock(AgeTransform tableitem, GuiNotificationNewEraGlobal.Unlock unlock, int index)
    {
        NewEraGlobalUnlockLine component = tableitem.GetComponent<NewEraGlobalUnlockLine>();
        GuiElement guiElement;
        if (base.GuiService.GuiPanelHelper.TryGetGuiElement(unlock.Definition, out guiElement))
        {
            component.UnlockName.Text = guiElement.Title;
            component.UnlockName.AgeTransform.AgeTooltip.Content = (string)guiElement.Name;
            component.UnlockName.AgeTransform.AgeTooltip.Class = unlock.Category;
            component.UnlockName.AgeTransform.AgeTooltip.ClientData = unlock.Quest;
            Texture2D resource;
            if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out resource))
            {
                component.UnlockIcon.Image = resource;
                // The icon copies the name's tooltip so both show the same content; this happens
                // only when a small icon texture exists.
                component.UnlockIcon.AgeTransform.AgeTooltip.Copy(component.UnlockName.AgeTransform.AgeTooltip);
            }
        }
    }
    #endregion
}
