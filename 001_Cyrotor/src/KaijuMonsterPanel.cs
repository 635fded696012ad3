/*
 * Shows the portrait and truncated name of the monster unit that belongs to a garrison's kaiju.
 * Bind finds the monster-tagged unit in the kaiju's garrison or army and wraps it in a GuiUnit.
 * RefreshContent builds the portrait element name from that unit's body definition and takes the
 * name tooltip from the faction's GUI element. A button callback switches between the kaiju
 * research panel and the world screen.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System.Collections;
using System.Linq;
using UnityEngine;

public class KaijuMonsterPanel : GuiPanel
{
	public AgePrimitiveImage MonsterPortrait;

	public AgePrimitiveLabel KaijuName;

	public AgeTooltip KaijuNameTooltip;

	/// <summary>
	/// RefreshContent returns at once while this is null, as it is after Unbind.
	/// </summary>
	private GuiUnit KaijuGuiUnit;

	private static string MonsterPortraitGuiElementName = "KaijuMonstersPortrait";

	public Kaiju Kaiju { get; private set; }

	/// <summary>
	/// Looks up the GUI element named after the kaiju faction, using an empty name if any link in
	/// the chain is null, and returns null when the lookup fails.
	/// </summary>
	public GuiElement KaijuFactionGuiElement
	{
		get
		{
			IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
			Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
			string value = string.Empty;
			if (Kaiju != null && Kaiju.KaijuEmpire != null && Kaiju.KaijuEmpire.Faction != null)
			{
				value = Kaiju.KaijuEmpire.Faction.Name;
			}
			if (guiPanelHelper.TryGetGuiElement(value, out GuiElement guiElement))
			{
				return guiElement;
			}
			return null;
		}
	}

	public void Bind(KaijuGarrison kaijuGarrison)
	{
		Kaiju = kaijuGarrison.Kaiju;
		// Unbind removes this handler.
		Kaiju.Refreshed += Kaiju_Refreshed;
		Unit unit = null;
		// Uses the army when the kaiju is not in garrison mode; First throws if neither holds a
		// monster-tagged unit.
		unit = ((!Kaiju.OnGarrisonMode()) ? Kaiju.KaijuArmy.Units.Where((Unit unit2) => unit2.UnitDesign.Tags.Contains(global::Kaiju.MonsterUnitTag)).First() : Kaiju.KaijuGarrison.Units.Where((Unit unit2) => unit2.UnitDesign.Tags.Contains(global::Kaiju.MonsterUnitTag)).First());
		if (unit != null)
		{
			KaijuGuiUnit = new GuiUnit(unit);
		}
		if (base.IsVisible)
		{
			RefreshContent();
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Reads Kaiju without a null check, so Bind must run before the panel is shown.
		if (Kaiju.KaijuGarrison != null)
		{
			RefreshContent();
		}
	}

	public override void RefreshContent()
	{
		if (KaijuGuiUnit == null)
		{
			return;
		}
		base.RefreshContent();
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
		GuiElement guiElement = null;
		// A body reference of X gives the element name "XGarrisonPortrait"; if the element or its
		// large texture is not found, the old portrait stays.
		string elementName = KaijuGuiUnit.UnitDesign.UnitBodyDefinitionReference + "GarrisonPortrait";
		if (guiPanelHelper.TryGetGuiElement(elementName, out guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out Texture2D texture))
		{
			MonsterPortrait.Image = texture;
		}
		// The property repeats the faction lookup on each access.
		if (KaijuNameTooltip != null && KaijuFactionGuiElement != null)
		{
			KaijuNameTooltip.Content = KaijuFactionGuiElement.Description;
		}
		// The early return guarantees KaijuGuiUnit is set here, so the label gets the unit
		// design's title truncated to fit KaijuName.
		string text = (KaijuGuiUnit == null) ? Kaiju.Name.ToString() : GuiUnitDesign.GetTruncatedTitle(KaijuGuiUnit.UnitDesign, KaijuName);
		KaijuName.Text = text;
	}

	public void Unbind()
	{
		if (Kaiju != null)
		{
			Kaiju.Refreshed -= Kaiju_Refreshed;
		}
		// Kaiju stays assigned, but with the GUI unit cleared, RefreshContent becomes a no-op.
		KaijuGuiUnit = null;
	}

	private void Kaiju_Refreshed(object sender)
	{
		if (Kaiju != null && base.IsVisible)
		{
			RefreshContent();
		}
	}

	private void OnToggleKaijuTechCB(GameObject obj)
	{
		// If the research panel is already visible, the world screen is shown; otherwise the quest
		// panel is hidden and the research panel is shown.
		if (GuiService.GetGuiPanel<KaijuResearchModalPanel>().IsVisible)
		{
			GuiService.GetGuiPanel<GameWorldScreen>().Show();
			return;
		}
		GuiService.Hide(typeof(CurrentQuestPanel));
		GuiService.GetGuiPanel<KaijuResearchModalPanel>().Show();
	}
}
