/*
 * Builds the battle screen's choices before a round for the active player. Bind picks the player's
 * contenders in the encounter, makes one row per distinct unit body among their units whose battle
 * action is a BattleActionUser, and fills the two strategy rows. RefreshContent then draws these
 * rows from that state. Choosing an action or a strategy posts one order per player contender,
 * each through that contender's empire's client. Bind must come before the callbacks, which read
 * PlayerContenders; Unbind drops what Bind set.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The battle screen's view between two rounds: the battle actions that the player's units hold,
/// each with its state and cooldown, and the targeting strategies. Choosing an action or a
/// strategy posts it as the choice of the player's contenders.
/// </summary>
public class BattleTargetingPanel : GuiPanel
{
	public AgeTransform BattleActionsTable;

	public BattleActionGroup BattleActionGroupPrefab;

	public AgeTransform BattleStrategiesTable;

	public BattleStrategyGroup BattleStrategyGroupPrefab;

	public AgeControlButton ReadyButton;

	/// <summary>
	/// The order here is the order of the strategy table's children: Bind and RefreshContent both
	/// reach a strategy's row by its index in this array.
	/// </summary>
	private static readonly StaticString[] TargetingStrategies = new StaticString[]
	{
		BattleTargetingStrategy.Closest,
		BattleTargetingStrategy.Weakest
	};

	/// <summary>
	/// Each unit body is paired with its body's battle action, and RefreshContent feeds these pairs
	/// to the action rows.
	/// </summary>
	private List<KeyValuePair<UnitBodyDefinition, BattleActionUser>> battleActionUsers = new List<KeyValuePair<UnitBodyDefinition, BattleActionUser>>();

	public Encounter Encounter { get; private set; }

	/// <summary>
	/// Gets the contenders of the active player's empire.
	/// </summary>
	public List<Contender> PlayerContenders { get; private set; }

	public void Bind(Encounter encounter)
	{
		this.Encounter = encounter;
		Empire empire = base.Game.Services.GetService<IPlayerControllerRepositoryService>().ActivePlayerController.Empire as Empire;
		// Only contenders whose garrison belongs to the active player's empire are kept. With
		// none, the action table gets no rows and the callbacks post no orders.
		this.PlayerContenders = encounter.Contenders.Where((Contender contender) => contender.Garrison.Empire == empire).ToList();
		IDatabase<BattleAction> database = Databases.GetDatabase<BattleAction>(false);
		this.battleActionUsers = new List<KeyValuePair<UnitBodyDefinition, BattleActionUser>>();
		// Distinct merges units that share a body. Two contenders fielding bodies A, A and B give
		// two candidates, A and B. Each keeps a row only if its battle action is found in the
		// database and is a BattleActionUser.
		foreach (UnitBodyDefinition unitBodyDefinition in this.PlayerContenders.SelectMany((Contender contender) => contender.EncounterUnits).Select((EncounterUnit encounterUnit) => encounterUnit.Unit.UnitDesign.UnitBodyDefinition).Distinct())
		{
			BattleAction battleAction;
			if (unitBodyDefinition.BattleActionName != null && database != null && database.TryGetValue(unitBodyDefinition.BattleActionName, out battleAction) && battleAction is BattleActionUser)
			{
				this.battleActionUsers.Add(new KeyValuePair<UnitBodyDefinition, BattleActionUser>(unitBodyDefinition, (BattleActionUser)battleAction));
			}
		}
		// Reserving sizes both tables to their lists. The strategy rows are then wired by name to
		// OnStrategyCB on this panel's object.
		this.BattleActionsTable.ReserveChildren(this.battleActionUsers.Count, this.BattleActionGroupPrefab.transform, "BattleAction");
		this.BattleStrategiesTable.ReserveChildren(BattleTargetingPanel.TargetingStrategies.Length, this.BattleStrategyGroupPrefab.transform, "BattleStrategy");
		for (int index = 0; index < BattleTargetingPanel.TargetingStrategies.Length; index++)
		{
			this.BattleStrategiesTable.GetChildren()[index].GetComponent<BattleStrategyGroup>().SetupStrategy(BattleTargetingPanel.TargetingStrategies[index], base.gameObject, "OnStrategyCB");
		}
	}

	public void Unbind()
	{
		this.Encounter = null;
		this.PlayerContenders = null;
		this.battleActionUsers.Clear();
	}

	/// <summary>
	/// Each action shows how many units use it and its state; each strategy's toggle is on when
	/// it is the strategy of the player's contenders.
	/// </summary>
	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Encounter == null)
		{
			return;
		}
		this.BattleActionsTable.RefreshChildrenIList(this.battleActionUsers, this.RefreshBattleAction, true, false);
		for (int index = 0; index < BattleTargetingPanel.TargetingStrategies.Length; index++)
		{
			BattleStrategyGroup battleStrategyGroup = this.BattleStrategiesTable.GetChildren()[index].GetComponent<BattleStrategyGroup>();
			// Any runs at once, so the loop index it captures is still the current one. If the
			// contenders hold different strategies, more than one toggle can be on.
			battleStrategyGroup.Toggle.State = this.PlayerContenders.Any((Contender contender) => contender.TargetingStrategy == BattleTargetingPanel.TargetingStrategies[index]);
		}
	}

	private void RefreshBattleAction(AgeTransform tableItem, KeyValuePair<UnitBodyDefinition, BattleActionUser> battleActionUser, int index)
	{
		BattleActionGroup battleActionGroup = tableItem.GetComponent<BattleActionGroup>();
		// Both calls pass State.None. The row gets the contenders, the body, the action, and this
		// panel's object.
		battleActionGroup.SetupAction(tableItem, this.PlayerContenders, battleActionUser.Key, battleActionUser.Value, base.gameObject, BattleAction.State.None);
		battleActionGroup.UpdateActionState(tableItem, BattleAction.State.None);
	}

	private void OnActionCB(GameObject obj)
	{
		// The clicked button carries its row as data. The row's action name is posted as the
		// choice of every player contender.
		BattleActionGroup battleActionGroup = obj.GetComponent<AgeControlButton>().OnActivateDataObject as BattleActionGroup;
		foreach (Contender contender in this.PlayerContenders)
		{
			Empire empire = contender.Garrison.Empire;
			empire.PlayerControllers.Client.PostOrder(new OrderSelectBattleAction(empire.Index, this.Encounter.GUID, contender.GUID, battleActionGroup.BattleActionUser.Name));
		}
	}

	private void OnStrategyCB(GameObject obj)
	{
		StaticString targetingStrategy = obj.GetComponent<AgeControlToggle>().OnSwitchData;
		foreach (Contender contender in this.PlayerContenders)
		{
			Empire empire = contender.Garrison.Empire;
			empire.PlayerControllers.Client.PostOrder(new OrderChangeTargetingStrategy(empire.Index, this.Encounter.GUID, contender.GUID, targetingStrategy));
		}
		// Engaging the chosen row and resetting the others shows the choice at once.
		// RefreshContent later sets the toggles from the contenders' own strategies.
		foreach (BattleStrategyGroup battleStrategyGroup in this.BattleStrategiesTable.GetChildren<BattleStrategyGroup>(true))
		{
			if (battleStrategyGroup.Toggle.OnSwitchData == targetingStrategy)
			{
				battleStrategyGroup.Engage();
			}
			else
			{
				battleStrategyGroup.Reset();
			}
		}
	}
}
