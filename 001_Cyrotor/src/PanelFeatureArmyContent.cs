/*
 * Panel feature that labels an army as the player's own, as an enemy or as friendly, and shows its
 * standard unit count. The player's own armies also show their military upkeep in the label.
 * Labels are filled after the base show runs. Any context that is not an army clears both labels.
 */
using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class PanelFeatureArmyContent : GuiPanelFeature
{
	public AgePrimitiveLabel ArmySideLabel;

	public AgePrimitiveLabel UnitsCountLabel;

	public override StaticString InternalName
	{
		get
		{
			return "ArmyContent";
		}

		protected set
		{
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		if (this.context is Army)
		{
			Army army = this.context as Army;
			IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			Diagnostics.Assert(playerControllerRepository != null);
			Empire playerEmpire = playerControllerRepository.ActivePlayerController.Empire as Empire;
			if (army.Empire == playerEmpire)
			{
				// Upkeep is negated for display and paired with the money upkeep symbol in the
				// localized format.
				this.ArmySideLabel.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%PanelFeatureArmyOwnTitle"), AgeLocalizer.Instance.LocalizeString("%DustUpkeepTitle"), GuiFormater.FormatGui(-army.GetPropertyValue(SimulationProperties.MilitaryUpkeep), false, false, false, 1), base.GuiService.FormatSymbol(SimulationProperties.EmpireMoneyUpkeep));
			}
			else
			{
				// A major empire counts as an enemy when the player's relation to it is war, cold
				// war or unknown; a missing relation or state counts as not an enemy. Every other
				// kind of empire counts as an enemy.
				bool isEnemy = false;
				if (army.Empire is MajorEmpire)
				{
					DepartmentOfForeignAffairs agency = playerEmpire.GetAgency<DepartmentOfForeignAffairs>();
					DiplomaticRelation diplomaticRelation = agency.GetDiplomaticRelation(army.Empire);
					if (diplomaticRelation != null && diplomaticRelation.State != null && (diplomaticRelation.State.Name == DiplomaticRelationState.Names.War || diplomaticRelation.State.Name == DiplomaticRelationState.Names.ColdWar || diplomaticRelation.State.Name == DiplomaticRelationState.Names.Unknown))
					{
						isEnemy = true;
					}
				}
				else
				{
					isEnemy = true;
				}
				// Privateers are shown as enemies even when their owner is on friendly terms.
				if (isEnemy || army.IsPrivateers)
				{
					this.ArmySideLabel.Text = "%PanelFeatureArmyEnemyTitle";
				}
				else
				{
					this.ArmySideLabel.Text = "%PanelFeatureArmyFriendlyTitle";
				}
			}
			int count = army.StandardUnits.Count;
			// Only counts above 1 use the plural format; 0 and 1 both use the singular format.
			if (count > 1)
			{
				this.UnitsCountLabel.Text = AgeLocalizer.Instance.LocalizeString("%PanelFeatureArmyUnitCountFormatPlural").Replace("$Units", count.ToString());
			}
			else
			{
				this.UnitsCountLabel.Text = AgeLocalizer.Instance.LocalizeString("%PanelFeatureArmyUnitCountFormatSingle").Replace("$Units", count.ToString());
			}
		}
		else
		{
			this.ArmySideLabel.Text = string.Empty;
			this.UnitsCountLabel.Text = string.Empty;
		}
		yield break;
	}
}
