using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A line of the players' status: the player's name, in the colour of the player's empire.
/// </summary>
public class FeaturePlayerStatusItem : MonoBehaviour
{
	public AgePrimitiveLabel PlayerName;

	public void RefreshContent(Player player, Empire playerEmpire, IGuiPanelHelper guiPanelHelper)
	{
		this.PlayerName.Text = player.LocalizedName;
		this.PlayerName.TintColor = player.Empire.Color;
	}
}
