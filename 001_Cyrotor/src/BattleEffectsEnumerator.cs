/*
 * Lists the effects affecting one battle unit as BattleEffectItem rows in a table, always led by
 * an entry for the unit's rounded battle morale. RefreshContent merges the instructions the world
 * unit holds with instructions rebuilt from the live battle simulation. It drops expired and
 * finished ones, keeps those that have a GUI element, then lays out the table and resizes this
 * panel to fit. Each row is filled by the delegate created in Awake, so Awake must have run before
 * RefreshContent.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BattleEffectsEnumerator : MonoBehaviour
{
	public Transform BattleEffectItemPrefab;

	public AgeTransform AgeTransform;

	public AgePrimitiveLabel Title;

	public AgeTransform BattleEffectsTable;

	/// <summary>
	/// Rebuilt on each refresh and bound to the table; its first entry is the morale item.
	/// </summary>
	private List<GuiBattleEffect> filteredBattleEffectInstructions = new List<GuiBattleEffect>();

	private AgeTransform.RefreshTableItem<GuiBattleEffect> refreshBattleEffectInstructionDelegate;

	public void RefreshContent(WorldBattleUnit worldBattleUnit)
	{
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		this.filteredBattleEffectInstructions.Clear();
		int morale = Mathf.RoundToInt(worldBattleUnit.EncounterUnit.GetPropertyValue(SimulationProperties.BattleMorale));
		this.filteredBattleEffectInstructions.Add(new GuiBattleEffect_Moral(morale));
		// A separate list, so the removals below do not change the unit's own
		// ActiveBattleEffectInstructions list.
		List<BattleEffectUpdateInstruction> instructions = new List<BattleEffectUpdateInstruction>();
		instructions.AddRange(worldBattleUnit.ActiveBattleEffectInstructions);
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null && gameService.Game != null);
		Encounter encounter = worldBattleUnit.EncounterUnit.Contender.Encounter;
		IBattleEncounterRepositoryService battleEncounterRepositoryService = gameService.Game.Services.GetService<IBattleEncounterRepositoryService>();
		if (battleEncounterRepositoryService != null)
		{
			BattleEncounter battleEncounter;
			if (!battleEncounterRepositoryService.TryGetValue(encounter.GUID, out battleEncounter))
			{
				Diagnostics.LogWarning("Failed to retrieve battle encounter {0}.", new object[]
				{
					encounter.GUID
				});
				// When the encounter cannot be found the method returns before the table is
				// touched, so the table keeps its previous rows, height and title.
				return;
			}
			BattleSimulationUnit battleUnit = battleEncounter.BattleController.BattleSimulation.GetBattleUnit(worldBattleUnit.Unit.GUID);
			if (battleUnit != null)
			{
				using (List<BattleEffectContext>.Enumerator enumerator = battleUnit.ActiveBattleEffectContexts.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						BattleEffectContext battleEffectContext = enumerator.Current;
						if (battleEffectContext != null)
						{
							// For each active context, instructions for the same effect with fewer
							// remaining rounds are dropped, and if the context still has rounds
							// left, a new instruction built from it is added. For example, an
							// instruction at 1 round is replaced when the context has 3.
							instructions.RemoveAll((BattleEffectUpdateInstruction b) => b.BattleEffectName == battleEffectContext.BattleEffectName && b.RemainingRound < battleEffectContext.ActiveDurationPeriod.RemainingRound);
							if (battleEffectContext.ActiveDurationPeriod.RemainingRound > 0)
							{
								instructions.Add(battleEffectContext.CreateBattleEffectUpdateInstruction());
							}
						}
					}
				}
			}
		}
		// Zero-round and Finished instructions are never listed, whichever source they came from.
		instructions.RemoveAll((BattleEffectUpdateInstruction b) => b.RemainingRound == 0);
		instructions.RemoveAll((BattleEffectUpdateInstruction b) => b.BattleEffectState == BattleEffect.State.Finished);
		for (int i = 0; i < instructions.Count; i++)
		{
			// GUI elements are keyed by effect name plus a level suffix: an ability level of 0 or
			// below gives suffix 1, and level 2 gives suffix 3. Effects without such an element
			// are skipped.
			int guiElementLevel = 1;
			if (instructions[i].UnitAbilityLevel > 0)
			{
				guiElementLevel = instructions[i].UnitAbilityLevel + 1;
			}
			GuiElement guiElement;
			if (guiPanelHelper.TryGetGuiElement(instructions[i].BattleEffectName + guiElementLevel, out guiElement))
			{
				// A non-cumulable effect is listed once: a later instruction is skipped when an
				// entry with the same effect name is already in the list.
				if (!instructions[i].IsCumulable && this.filteredBattleEffectInstructions.Exists((GuiBattleEffect match) => match is GuiBattleEffect_BattleAction && (match as GuiBattleEffect_BattleAction).BattleEffectInstruction.BattleEffectName == instructions[i].BattleEffectName))
				{
					continue;
				}
				this.filteredBattleEffectInstructions.Add(new GuiBattleEffect_BattleAction(instructions[i]));
			}
		}
		// The table height is reset before its rows are reserved and arranged, and this panel's
		// height is then set to end where the table ends.
		this.BattleEffectsTable.Height = 0f;
		this.BattleEffectsTable.ReserveChildren(this.filteredBattleEffectInstructions.Count, this.BattleEffectItemPrefab, "BattleEffectItem");
		this.BattleEffectsTable.RefreshChildrenIList(this.filteredBattleEffectInstructions, this.refreshBattleEffectInstructionDelegate, true, false);
		this.BattleEffectsTable.ArrangeChildren();
		this.AgeTransform.Height = this.BattleEffectsTable.Y + this.BattleEffectsTable.Height;
		// The morale entry is always there: the list holds effects when it holds more than it.
		if (this.filteredBattleEffectInstructions.Count > 1)
		{
			this.Title.Text = "%BattleEffectsEnumeratorTitle";
			this.Title.AgeTransform.AgeTooltip.Content = "%BattleEffectsEnumeratorDescription";
		}
		else
		{
			this.Title.Text = "%BattleEffectsEnumeratorNoneTitle";
			this.Title.AgeTransform.AgeTooltip.Content = "%BattleEffectsEnumeratorNoneDescription";
		}
	}

	protected virtual void Awake()
	{
		this.refreshBattleEffectInstructionDelegate = new AgeTransform.RefreshTableItem<GuiBattleEffect>(this.RefreshBattleEffectInstruction);
	}

	protected virtual void OnDestroy()
	{
		this.refreshBattleEffectInstructionDelegate = null;
	}

	private void RefreshBattleEffectInstruction(AgeTransform tableItem, GuiBattleEffect guiBattleEffect, int index)
	{
		tableItem.GetComponent<BattleEffectItem>().RefreshContent(guiBattleEffect);
	}
}
