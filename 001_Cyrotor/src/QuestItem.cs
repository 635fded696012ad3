using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A quest as the lists of quests show it.
/// </summary>
public class QuestItem : MonoBehaviour
{
	/// <summary>
	/// Shows the type of a quest (the GUI element of its category) on its icon, small or large,
	/// and on the tooltip if one is given.
	/// </summary>
	public static void DisplayQuestType(IGuiPanelHelper guiPanelHelper, Quest quest, Empire empire, bool small, AgeTooltip tooltip, AgePrimitiveImage questTypeIcon)
	{
		GuiElement guiElement;
		if (!guiPanelHelper.TryGetGuiElement(quest.Category, out guiElement))
		{
			return;
		}
		Texture2D texture;
		if (guiPanelHelper.TryGetTextureFromIcon(guiElement, small ? GuiPanel.IconSize.Small : GuiPanel.IconSize.Large, out texture))
		{
			questTypeIcon.Image = texture;
		}
		if (tooltip != null)
		{
			tooltip.Content = guiElement.Description;
		}
	}
}
