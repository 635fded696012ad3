/*
 * Lists one item per unit of a world encounter, binds each item to its unit and to the selection
 * client's object, and re-sorts the items on each refresh. The table may hold more children than
 * there are units; the extra children stay hidden and sort last. Selection state comes in from
 * outside through the toggle methods, which find items by their unit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle screen's queue of units: a card for each unit of the encounter, with its health,
/// in the order the units play a round. A card's toggle selects its unit; the selection client
/// hears of the units that die.
/// </summary>
public class BattleUnitsQueuePanel : GuiPanel
{
	public AgeTransform UnitsTable;

	public BattleUnitItem BattleUnitItemPrefab;

	public WorldEncounter WorldEncounter { get; private set; }

	public void Bind(WorldEncounter worldEncounter, GuiPanel selectionClient)
	{
		// Releases the items of any previous encounter before rebinding.
		this.Unbind();
		this.WorldEncounter = worldEncounter;
		this.UnitsTable.ReserveChildren(worldEncounter.WorldBattleUnits.Count, this.BattleUnitItemPrefab.transform, "BattleUnitItem");
		// Two visible items compare by their own order. Otherwise the visible one comes first,
		// since right.Visible.CompareTo(left.Visible) is -1 when only left is visible.
		this.UnitsTable.ChildrenComparer = Comparer<AgeTransform>.Create((AgeTransform left, AgeTransform right) => (left.Visible && right.Visible) ? left.GetComponent<BattleUnitItem>().CompareTo(right.GetComponent<BattleUnitItem>()) : right.Visible.CompareTo(left.Visible));
		List<AgeTransform> items = this.UnitsTable.GetChildren();
		for (int index = 0; index < items.Count; index++)
		{
			// Item i shows unit i. Children past the unit count are hidden and left unbound.
			items[index].Visible = index < worldEncounter.WorldBattleUnits.Count;
			if (items[index].Visible)
			{
				BattleUnitItem battleUnitItem = items[index].GetComponent<BattleUnitItem>();
				battleUnitItem.Bind(worldEncounter.WorldBattleUnits[index], selectionClient.gameObject);
				// The toggle reports to the item itself, not to this panel.
				battleUnitItem.SelectionToggle.OnSwitchObject = battleUnitItem.gameObject;
				battleUnitItem.SelectionToggle.OnSwitchMethod = "OnToggleUnitItemCB";
			}
		}
	}

	public void Unbind()
	{
		foreach (BattleUnitItem battleUnitItem in this.Items)
		{
			battleUnitItem.Unbind();
		}
		this.WorldEncounter = null;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		foreach (BattleUnitItem battleUnitItem in this.Items)
		{
			battleUnitItem.RefreshContent();
		}
		// Sorting after the items refresh lets the order follow the values just updated.
		this.UnitsTable.Sort();
	}

	/// <summary>
	/// A read-only queue takes no selection.
	/// </summary>
	public void SetReadOnly(bool readOnly)
	{
		foreach (BattleUnitItem battleUnitItem in this.Items)
		{
			battleUnitItem.SelectionToggle.AgeTransform.Enable = !readOnly;
		}
	}

	public void ToggleMyBattleUnit(WorldBattleUnit worldBattleUnit, bool selected)
	{
		this.ToggleBattleUnit(worldBattleUnit, selected);
	}

	public void ToggleTheirBattleUnit(WorldBattleUnit worldBattleUnit, bool selected)
	{
		this.ToggleBattleUnit(worldBattleUnit, selected);
	}

	private IEnumerable<BattleUnitItem> Items
	{
		get
		{
			// Only items bound to a unit count, so the loops here skip hidden spares.
			return this.UnitsTable.GetChildren<BattleUnitItem>(false).Where((BattleUnitItem battleUnitItem) => battleUnitItem.WorldBattleUnit != null);
		}
	}

	private void ToggleBattleUnit(WorldBattleUnit worldBattleUnit, bool selected)
	{
		// Items are matched by unit, so both toggle methods reach the same items.
		foreach (BattleUnitItem battleUnitItem in this.Items.Where((BattleUnitItem match) => match.WorldBattleUnit == worldBattleUnit))
		{
			battleUnitItem.SelectionToggle.State = selected;
		}
	}
}
