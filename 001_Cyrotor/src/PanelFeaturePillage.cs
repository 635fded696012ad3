/*
 * Builds the pillage section of a tooltip for a point of interest. The point is taken directly,
 * through a world point of interest, or by matching the position of any world-positionable object.
 * OnLoadGame caches the entity repository and world positioning services that OnShow uses, so it
 * must run before the panel is shown. OnShow writes a status line with a turn count and, when the
 * point is not already pillaged, sizes and tints a defense gauge. After the base show, the whole
 * panel stays hidden unless a status was written and the content check passes.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class PanelFeaturePillage : GuiPanelFeature
{
	public AgePrimitiveLabel PillageTitleLabel;

	public AgePrimitiveLabel PillageStatusLabel;

	public AgeTransform PillageDefenseGaugeGroup;

	public AgePrimitiveImage PillageDefenseGauge;

	public AgePrimitiveImage PillageDefenseProgress;

	public AgePrimitiveLabel PillageDefenseValue;

	public Color PillagingColor;

	public Color RecoveryColor;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	private IWorldPositionningService worldPositionningService;

	public override StaticString InternalName
	{
		get
		{
			return "Pillage";
		}
		protected set
		{
		}
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		IGameService gameService = Services.GetService<IGameService>();
		this.gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
		this.worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		PointOfInterest pointOfInterest = null;
		if (this.context is WorldPointOfInterest)
		{
			pointOfInterest = (this.context as WorldPointOfInterest).PointOfInterest;
		}
		else if (this.context is PointOfInterest)
		{
			pointOfInterest = (this.context as PointOfInterest);
		}
		else if (this.context is IWorldPositionable)
		{
			IWorldPositionable worldPositionable = this.context as IWorldPositionable;
			// Looks up the region at the object's position and takes the first point of interest
			// at exactly that position; if none matches, pointOfInterest stays null and the panel
			// ends up hidden.
			Region region = this.worldPositionningService.GetRegion(worldPositionable.WorldPosition);
			for (int i = 0; i < region.PointOfInterests.Length; i++)
			{
				if (region.PointOfInterests[i].WorldPosition == worldPositionable.WorldPosition)
				{
					pointOfInterest = region.PointOfInterests[i];
					break;
				}
			}
		}
		// Both are reset first, so a missing or unsuitable point leaves the label empty, which
		// hides the panel. The height starts at the status label alone and grows only when the
		// gauge is shown.
		this.PillageStatusLabel.Text = string.Empty;
		base.AgeTransform.Height = this.PillageStatusLabel.AgeTransform.Height;
		if (pointOfInterest != null && DepartmentOfDefense.IsPointOfInterestSuitableForPillage(pointOfInterest))
		{
			// An already pillaged point shows the turns until recovery instead of the gauge. For
			// example, a maximum cooldown of 5 and a cooldown of 2 give 3 turns.
			if (pointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor))
			{
				float cooldownMaximum = pointOfInterest.GetPropertyValue(SimulationProperties.MaximumPillageCooldown);
				float cooldown = pointOfInterest.GetPropertyValue(SimulationProperties.PillageCooldown);
				int numberOfTurnBeforeRecovery = Mathf.RoundToInt(cooldownMaximum - cooldown);
				this.PillageStatusLabel.Text = AgeLocalizer.Instance.LocalizeString("%FeaturePillagePillagedStateTitle");
				this.PillageStatusLabel.Text = this.PillageStatusLabel.Text + " (" + numberOfTurnBeforeRecovery.ToString() + AgeLocalizer.Instance.LocalizeString("%TurnSymbol") + ")";
				this.PillageDefenseGaugeGroup.Visible = false;
			}
			else
			{
				this.PillageDefenseGaugeGroup.Visible = true;
				float defense = pointOfInterest.GetPropertyValue(SimulationProperties.PillageDefense);
				float maximumDefense = pointOfInterest.GetPropertyValue(SimulationProperties.MaximumPillageDefense);
				bool isPillaging = pointOfInterest.ArmyPillaging.IsValid;
				float progress = 0f;
				int numberOfTurn = 0;
				float progressLeft = defense;
				float progressRight = defense;
				// While pillaging, the turn count is defense divided by the army's pillage power,
				// rounded up: defense 30 and power 8 give 4 turns. The power is then negated, so
				// the progress strip runs from 22 back to 30 and the value text shows -8. If the
				// army isn't found, power and the turn count both stay 0.
				if (isPillaging)
				{
					IGameEntity ige;
					if (this.gameEntityRepositoryService.TryGetValue(pointOfInterest.ArmyPillaging, out ige) && ige is Army)
					{
						Army army = ige as Army;
						progress = army.GetPropertyValue(SimulationProperties.PillagePower);
					}
					if (progress > 0f)
					{
						numberOfTurn = Mathf.CeilToInt(defense / progress);
					}
					progress *= -1f;
					progressLeft += progress;
					this.PillageDefenseProgress.TintColor = this.PillagingColor;
					this.PillageStatusLabel.Text = AgeLocalizer.Instance.LocalizeString("%FeaturePillagePillagingStateTitle");
				}
				else
				{
					// During recovery, the turn count is the time to refill, rounded up: maximum
					// 40, defense 30 and recovery 3 give ceil(10/3) = 4 turns. The strip runs from
					// defense to defense plus recovery.
					progress = pointOfInterest.GetPropertyValue(SimulationProperties.PillageDefenseRecovery);
					if (progress > 0f)
					{
						numberOfTurn = Mathf.CeilToInt((maximumDefense - defense) / progress);
					}
					progressRight += progress;
					this.PillageDefenseProgress.TintColor = this.RecoveryColor;
					this.PillageStatusLabel.Text = AgeLocalizer.Instance.LocalizeString("%FeaturePillageRecoveryStateTitle");
				}
				this.PillageStatusLabel.Text = this.PillageStatusLabel.Text + " (" + numberOfTurn.ToString() + AgeLocalizer.Instance.LocalizeString("%TurnSymbol") + ")";
				this.PillageDefenseValue.Text = string.Concat(new string[]
				{
					GuiFormater.FormatGui(defense, false, false, false, 1),
					"/",
					GuiFormater.FormatGui(maximumDefense, false, false, false, 1),
					AgeLocalizer.Instance.LocalizeString("%CityFortificationSymbol"),
					" (",
					GuiFormater.FormatGui(progress, false, false, false, 1),
					")"
				});
				// Positions are percentages of maximum defense, clamped to 0–100. With maximum 40
				// and defense 30, the gauge ends at 75 and a recovery strip of 3 spans 75 to 82.5.
				this.PillageDefenseGauge.AgeTransform.PercentRight = Mathf.Clamp(defense / maximumDefense, 0f, 1f) * 100f;
				this.PillageDefenseProgress.AgeTransform.PercentLeft = Mathf.Clamp(progressLeft / maximumDefense, 0f, 1f) * 100f;
				this.PillageDefenseProgress.AgeTransform.PercentRight = Mathf.Clamp(progressRight / maximumDefense, 0f, 1f) * 100f;
				base.AgeTransform.Height += this.PillageDefenseGaugeGroup.Height;
				// During recovery, progressLeft equals defense, so the strip is hidden once
				// defense reaches its maximum.
				if (progressLeft != maximumDefense)
				{
					this.PillageDefenseProgress.AgeTransform.Visible = true;
				}
				else
				{
					this.PillageDefenseProgress.AgeTransform.Visible = false;
				}
			}
		}
		// When the status label shares the title's row, it is shifted right past the title text
		// plus twice the title's left margin.
		if (this.PillageStatusLabel.AgeTransform.PixelMarginTop == this.PillageTitleLabel.AgeTransform.PixelMarginTop)
		{
			this.PillageStatusLabel.AgeTransform.PixelMarginLeft = 2f * this.PillageTitleLabel.AgeTransform.PixelMarginLeft + this.PillageTitleLabel.Font.ComputeTextWidth(AgeLocalizer.Instance.LocalizeString(this.PillageTitleLabel.Text), this.PillageTitleLabel.ForceCaps, false);
		}
		yield return base.OnShow(parameters);
		IDownloadableContentService dlcService = Services.GetService<IDownloadableContentService>();
		// This is set after the base show, so it decides the panel's final visibility.
		base.AgeTransform.Visible = (this.PillageStatusLabel.Text != string.Empty && dlcService.IsShared(DownloadableContent11.ReadOnlyName));
		yield break;
	}
}
