using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A technology in a tree of technologies: placed where its GUI element says, with its tooltip,
/// its button and the sector that shows it is being researched; a researched technology is fully
/// lit.
/// </summary>
public class TechnologyFrame : MonoBehaviour
{
	public AgePrimitiveSector InProgressSector;

	public AgeControlButton Button;

	public AgePrimitiveLabel Title;

	public TechnologyDefinition Technology { get; private set; }

	public TechnologyGuiElement TechnologyGuiElement { get; private set; }

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void SetupTechnology(Empire empire, TechnologyDefinition technology, GameObject client)
	{
		this.Technology = technology;
		GuiElement guiElement;
		Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(technology.Name, out guiElement);
		this.TechnologyGuiElement = guiElement as TechnologyGuiElement;
		this.Title.Text = (guiElement == null) ? technology.Name.ToString() : guiElement.Title;
		this.Button.OnActivateObject = client;
		this.AgeTransform.AgeTooltip.Class = technology.TooltipClass;
		this.AgeTransform.AgeTooltip.Content = technology.Name;
		this.AgeTransform.AgeTooltip.ClientData = new ConstructibleTooltipData(empire, empire, technology);
	}

	public void Refresh(Empire empire, DepartmentOfScience.ConstructibleElement.State state)
	{
		this.AgeTransform.Alpha = (state == DepartmentOfScience.ConstructibleElement.State.Researched) ? 1f : 0.5f;
	}

	/// <summary>
	/// In simple mode, the frame shows no title.
	/// </summary>
	public void SetSimpleMode(bool simple)
	{
		this.Title.AgeTransform.Visible = !simple;
	}

	/// <summary>
	/// A docked tooltip stands against the frame.
	/// </summary>
	public void DockTooltip(bool dock)
	{
		this.AgeTransform.AgeTooltip.Anchor = dock ? this.AgeTransform : null;
	}
}
