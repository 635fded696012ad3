using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A resource deposit of a region, as the GUI shows it: its icon, dimmed while the deposit is not
/// exploited, with the deposit in its tooltip.
/// </summary>
public class ResourceOccurence : MonoBehaviour
{
	public AgePrimitiveImage Icon;

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public PointOfInterest PointOfInterest { get; private set; }

	public void RefreshContent(PointOfInterest resourcePoint, bool enable, Empire empire, City city)
	{
		this.PointOfInterest = resourcePoint;
		this.AgeTransform.Alpha = enable ? 1f : 0.5f;
		this.AgeTransform.AgeTooltip.ClientData = resourcePoint;
		GuiElement guiElement;
		Texture2D texture = null;
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		if (guiPanelHelper.TryGetGuiElement(resourcePoint.Type, out guiElement))
		{
			guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture);
		}
		this.Icon.Image = texture;
	}
}
