using System.Collections.Generic;
using Cyrotor.Unity.Gui.SimulationEffect;
using UnityEngine;

/// <summary>
/// Lists effect descriptions in a table, one label row each, as high as its rows when asked.
/// Initialize must be called before the first load.
/// </summary>
public class GuiEffectMapper : MonoBehaviour
{
	public AgeTransform EffectsList;

	private Transform effectPrefab;

	private bool hideEmptyList;

	/// <summary>
	/// Makes the row prefab, a label; with hideEmptyList, the list is hidden while it holds no
	/// effect.
	/// </summary>
	public void Initialize(IGuiService guiService, bool hideEmptyList)
	{
		this.hideEmptyList = hideEmptyList;
		if (this.effectPrefab == null)
		{
			GameObject row = new GameObject("EffectRow");
			row.transform.parent = base.transform;
			row.AddComponent<AgeTransform>().Visible = false;
			row.AddComponent<AgePrimitiveLabel>();
			this.effectPrefab = row.transform;
		}
	}

	/// <summary>
	/// Shows the effects (none when null), each row below the previous one; with resizeList, the
	/// list takes the height of its rows.
	/// </summary>
	public void LoadEffects(List<EffectDescription> effectDescriptions, bool resizeList)
	{
		if (this.effectPrefab == null)
		{
			this.Initialize(null, false);
		}
		effectDescriptions = effectDescriptions ?? new List<EffectDescription>();
		this.EffectsList.ReserveChildren(effectDescriptions.Count, this.effectPrefab, "Effect");
		float height = 0f;
		this.EffectsList.RefreshChildrenIList<EffectDescription>(effectDescriptions, delegate(AgeTransform tableItem, EffectDescription effectDescription, int index)
		{
			AgePrimitiveLabel label = tableItem.GetComponent<AgePrimitiveLabel>();
			label.Text = effectDescription.Description;
			tableItem.Y = height;
			tableItem.Height = label.Font.LineHeight * label.TextLines.Count;
			height += tableItem.Height + this.EffectsList.VerticalSpacing;
		}, true, false);
		if (resizeList)
		{
			this.EffectsList.Height = height;
		}
		if (this.hideEmptyList)
		{
			this.EffectsList.Visible = effectDescriptions.Count > 0;
		}
	}

	public void UnloadEffects()
	{
		this.LoadEffects(null, true);
	}
}
