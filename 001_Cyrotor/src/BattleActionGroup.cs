/*
 * Drives one entry of the battle action bar: an action icon, the icon and user count of one unit
 * body type, and status overlays for incantation, progress and cooldown. SetupAction must run
 * first: it stores the contenders, action and body definition that UpdateActionState later reads,
 * loads both icons and points the button at the client's OnActionCB handler. UpdateActionState
 * counts the placed units of that body that are alive, or dead when the action allows it, and
 * finds the matching active action and its state on the contenders. It then sets the button,
 * cooldown sector and status frame for that state, while DeactivateAction dims and disables the
 * entry when no unit can use it.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Diagnostics.Tag("Gui")]
public class BattleActionGroup : MonoBehaviour
{
	public AgeTransform UnitFrame;

	public AgePrimitiveImage UnitIcon;

	public AgePrimitiveLabel UnitNumber;

	public AgePrimitiveImage ActionImage;

	public AgeControlButton ActionButton;

	public AgePrimitiveSector Cooldown;

	public AgeModifierSector CooldownModifier;

	public AgePrimitiveImage StatusFrame;

	public AgeModifierAlpha StatusAlphaModifer;

	public AgeModifierScale StatusScaleModifer;

	public Color ActionIncantationColor;

	public Color ActionInProgressColor;

	/// <summary>
	/// The active instance of this action found on a living unit. SetupAction and UpdateActionState
	/// both overwrite it, and the cooldown display reads its round counters.
	/// </summary>
	private ActiveBattleAction activeAction;

	public IEnumerable<Contender> Contenders { get; private set; }

	public BattleActionUser BattleActionUser { get; private set; }

	public UnitBodyDefinition UnitBodyDefinition { get; private set; }

	public void SetupAction(AgeTransform tableitem, IEnumerable<Contender> contenders, UnitBodyDefinition unitBodyDefinition, BattleActionUser battleAction, GameObject actionClient, BattleAction.State forcedState = BattleAction.State.None)
	{
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
		this.Contenders = contenders;
		this.BattleActionUser = battleAction;
		this.UnitBodyDefinition = unitBodyDefinition;
		GuiElement guiElement;
		Texture2D texture2D;
		// Icons are optional: when the GUI element or texture lookup fails, the image keeps
		// whatever it already showed.
		if (guiPanelHelper.TryGetGuiElement(this.UnitBodyDefinition.Name, out guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture2D))
		{
			this.UnitIcon.Image = texture2D;
		}
		Texture2D actionTexture;
		if (guiPanelHelper.TryGetGuiElement(this.BattleActionUser.Name, out guiElement) && guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Large, out actionTexture))
		{
			this.ActionImage.Image = actionTexture;
		}
		// The unit frame starts hidden; OnActionHoverCB sets it to full alpha while the hover area
		// reports Hovered.
		this.UnitFrame.Alpha = 0f;
		AgeTooltip ageTooltip = this.ActionButton.AgeTransform.AgeTooltip;
		if (this.ActionButton.AgeTransform.AgeTooltip != null)
		{
			ageTooltip.Content = this.BattleActionUser.Name;
			ageTooltip.ClientData = this.BattleActionUser;
		}
		// A unit counts as a user when it has a valid world position, matches this body definition
		// by name, and is alive or the action allows dead users. Here the count only selects the
		// transition below and is not displayed.
		int userCount = 0;
		foreach (Contender contender in this.Contenders)
		{
			userCount += contender.EncounterUnits.Count((EncounterUnit unit) => unit.WorldPosition.IsValid && (unit.Unit.GetPropertyValue(SimulationProperties.Health) > 0f || battleAction.CanBeAppliedByDeadUnit) && unit.Unit.UnitDesign.UnitBodyDefinition.Name == this.UnitBodyDefinition.Name);
		}
		bool hasUsers = userCount > 0;
		// Only transitions are handled: an enabled button with no users is deactivated, and a
		// disabled one with users gets its full state refreshed. An enabled button with users, or
		// a disabled one without, is left unchanged.
		if (this.ActionButton.AgeTransform.Enable && !hasUsers)
		{
			this.DeactivateAction();
		}
		else if (!this.ActionButton.AgeTransform.Enable && hasUsers)
		{
			this.UpdateActionState(tableitem, forcedState);
		}
		// Stops at the first living unit carrying an active action with this action's name. The
		// loop conditions and the break after each contender make the first match win.
		bool activeActionFound = false;
		using (IEnumerator<Contender> enumerator = this.Contenders.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Contender contender = enumerator.Current;
				for (int i = 0; i < contender.EncounterUnits.Count && !activeActionFound; i++)
				{
					for (int j = 0; j < contender.EncounterUnits[i].ActiveBattleActions.Count && !activeActionFound; j++)
					{
						EncounterUnit encounterUnit = contender.EncounterUnits[i];
						ActiveBattleAction activeBattleAction = encounterUnit.ActiveBattleActions[j];
						if (encounterUnit.Unit.GetPropertyValue(SimulationProperties.Health) > 0f && activeBattleAction.BattleActionName == this.BattleActionUser.Name)
						{
							this.activeAction = activeBattleAction;
							activeActionFound = true;
						}
					}
				}
				if (activeActionFound)
				{
					break;
				}
			}
		}
		// Points the button at the OnActionCB method of actionClient, with this group as the data
		// object.
		this.ActionButton.OnActivateMethod = "OnActionCB";
		this.ActionButton.OnActivateObject = actionClient;
		this.ActionButton.OnActivateDataObject = this;
	}

	public void UpdateActionState(AgeTransform tableitem, BattleAction.State forcedState = BattleAction.State.None)
	{
		IDatabase<BattleAction> database = Databases.GetDatabase<BattleAction>(false);
		Diagnostics.Assert(database != null);
		BattleAction battleAction;
		// If the action is missing from the BattleAction database, the count label is not updated,
		// but the visual state is still refreshed below.
		if (database.TryGetValue(this.BattleActionUser.Name, out battleAction))
		{
			int userCount = 0;
			using (IEnumerator<Contender> enumerator = this.Contenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Contender contender = enumerator.Current;
					userCount += contender.EncounterUnits.Count((EncounterUnit unit) => unit.WorldPosition.IsValid && (unit.Unit.GetPropertyValue(SimulationProperties.Health) > 0f || battleAction.CanBeAppliedByDeadUnit) && unit.Unit.UnitDesign.UnitBodyDefinition.Name == this.UnitBodyDefinition.Name);
				}
			}
			this.UnitNumber.Text = "x " + userCount;
			// With zero users the entry is deactivated and the method returns before the item is
			// made visible or the overlays are changed.
			if (userCount == 0)
			{
				this.DeactivateAction();
				return;
			}
		}
		tableitem.Visible = true;
		// Each round is animated as a fixed three seconds on the cooldown sector.
		float secondsPerRound = 3f;
		bool activeActionFound = false;
		// Starts at Available, so when no living unit carries this action the button ends up
		// enabled.
		BattleAction.State state = BattleAction.State.Available;
		// Keeps searching past matches whose contender state is None or Finished, overwriting
		// activeAction each time, and stops at the first match with any other state.
		using (IEnumerator<Contender> enumerator = this.Contenders.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Contender contender = enumerator.Current;
				for (int i = 0; i < contender.EncounterUnits.Count; i++)
				{
					for (int j = 0; j < contender.EncounterUnits[i].ActiveBattleActions.Count; j++)
					{
						EncounterUnit encounterUnit = contender.EncounterUnits[i];
						ActiveBattleAction activeBattleAction = encounterUnit.ActiveBattleActions[j];
						if (encounterUnit.Unit.GetPropertyValue(SimulationProperties.Health) > 0f && activeBattleAction.BattleActionName == this.BattleActionUser.Name)
						{
							contender.TryGetBattleActionUserState(this.BattleActionUser.Name, out state);
							this.activeAction = activeBattleAction;
							activeActionFound = true;
							if (activeActionFound && state != BattleAction.State.None && state != BattleAction.State.Finished)
							{
								break;
							}
						}
					}
					if (activeActionFound && state != BattleAction.State.None && state != BattleAction.State.Finished)
					{
						break;
					}
				}
				if (activeActionFound && state != BattleAction.State.None && state != BattleAction.State.Finished)
				{
					break;
				}
			}
		}
		// A forcedState other than None overrides whatever the search found.
		if (forcedState != BattleAction.State.None)
		{
			state = forcedState;
		}
		this.ActionButton.AgeTransform.Alpha = 1f;
		switch (state)
		{
		// Available and Finished both enable the button and clear every overlay and animation.
		case BattleAction.State.Available:
		case BattleAction.State.Finished:
			this.ActionButton.AgeTransform.Enable = true;
			this.Cooldown.AgeTransform.Alpha = 0f;
			this.CooldownModifier.Reset();
			this.StatusFrame.AgeTransform.Alpha = 0f;
			this.StatusAlphaModifer.Reset();
			this.StatusScaleModifer.Reset();
			break;
		// Selected and Incantation show the status frame in the incantation tint and run its
		// animations in reverse. InProgress uses the other tint and runs them forward.
		case BattleAction.State.Selected:
		case BattleAction.State.Incantation:
			this.ActionButton.AgeTransform.Enable = false;
			this.Cooldown.AgeTransform.Alpha = 0f;
			this.CooldownModifier.Reset();
			this.StatusFrame.AgeTransform.Alpha = 1f;
			this.StatusFrame.TintColor = this.ActionIncantationColor;
			this.StatusAlphaModifer.StartAnimationReverse();
			this.StatusScaleModifer.StartAnimationReverse();
			break;
		case BattleAction.State.InProgress:
			this.ActionButton.AgeTransform.Enable = false;
			this.Cooldown.AgeTransform.Alpha = 0f;
			this.CooldownModifier.Reset();
			this.StatusFrame.AgeTransform.Alpha = 1f;
			this.StatusFrame.TintColor = this.ActionInProgressColor;
			this.StatusAlphaModifer.StartAnimation();
			this.StatusScaleModifer.StartAnimation();
			break;
		case BattleAction.State.Cooldown:
			this.ActionButton.AgeTransform.Enable = false;
			this.StatusFrame.AgeTransform.Alpha = 0f;
			this.StatusAlphaModifer.Reset();
			this.StatusScaleModifer.Reset();
			this.Cooldown.AgeTransform.Alpha = 0.7f;
			if (this.activeAction.StateRemainingRound != 0)
			{
				// The sector animates over the remaining rounds and starts at the fraction already
				// spent. For example, StateRoundDuration 4 and StateRemainingRound 1 give a
				// 3-second animation starting at 360 × 3/4 = 270 degrees.
				this.CooldownModifier.Duration = (float)this.activeAction.StateRemainingRound * secondsPerRound;
				float elapsedFraction = (float)(this.activeAction.StateRoundDuration - this.activeAction.StateRemainingRound) / (float)this.activeAction.StateRoundDuration;
				this.CooldownModifier.StartMinAngle = 360f * elapsedFraction;
				this.CooldownModifier.StartAnimation();
			}
			else
			{
				// With zero remaining rounds no animation starts and only warnings are logged. The
				// extra warning appears when the search found no matching active action.
				if (!activeActionFound)
				{
					Diagnostics.LogWarning("Active battle action not found!");
				}
				Diagnostics.LogWarning("Cannot display the cooldown of action " + this.activeAction.BattleActionName + " : StateRemainingRound = {0}, StateRoundDuration = {1}", new object[]
				{
					this.activeAction.StateRemainingRound,
					this.activeAction.StateRoundDuration
				});
			}
			break;
		}
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Disables the button, dims it to half alpha and hides the status frame and cooldown, but
	/// leaves the animation modifiers as they are.
	/// </summary>
	protected void DeactivateAction()
	{
		this.ActionButton.AgeTransform.Enable = false;
		this.ActionButton.AgeTransform.Alpha = 0.5f;
		this.StatusFrame.AgeTransform.Alpha = 0f;
		this.Cooldown.AgeTransform.Alpha = 0f;
	}

	protected void OnDestroy()
	{
		// Drops the references taken in SetupAction.
		this.Contenders = null;
		this.UnitBodyDefinition = null;
		this.BattleActionUser = null;
	}

	private void OnActionHoverCB(GameObject obj)
	{
		this.UnitFrame.Alpha = ((!obj.GetComponent<AgeControlHoverArea>().Hovered) ? 0f : 1f);
	}
}
