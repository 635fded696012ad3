/*
 * Fills a notification line announcing that a spy raised its infiltration level in a city. The
 * line shows the spy's portrait and localized text, and its select button is wired to call
 * OnSelectCB on the client with the spy as data. A null spy leaves the line unchanged.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using UnityEngine;
public class InfiltrationProgressLine : MonoBehaviour
{
	public AgeControlButton SelectButton;
	public AgePrimitiveImage SpyPortrait;
	public AgePrimitiveLabel ProgressDescription;
	private string temp;
	public void RefreshContent(Unit spy, City city, int newlevel, GameObject client)
	{
		if (spy != null)
		{
			GuiHero guiHero = new GuiHero(spy, null);
			SpyPortrait.Image = guiHero.GetPortraitTexture(GuiPanel.IconSize.Large);
			// temp receives the owner's hex color key; it opens the colored city name that
			// #REVERT# closes. city must be non-null whenever spy is.
			AgeUtils.ColorToHexaKey(city.Empire.Color, out temp);
			ProgressDescription.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%NotificationInfiltrationLevelProgressFormat"), guiHero.Title, temp + city.LocalizedName + "#REVERT#", newlevel);
			SelectButton.OnActivateMethod = "OnSelectCB";
			SelectButton.OnActivateObject = client;
			SelectButton.OnActivateDataObject = spy;
		}
	}
}
