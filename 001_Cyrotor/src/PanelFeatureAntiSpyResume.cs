/*
 * Panel feature that lists, for a city tooltip, the share of each anti-spy result as a percentage.
 * For the active player's own city while it is rounding up, it also shows the change expected once
 * the RoundUpBonusPerTurn value is added. Result titles are localized on game load in
 * GetAntiSpyResults order, and OnShow indexes them by position in the percent array, so the two
 * orders must match. After the base show lays out the effects, it stacks the description group
 * below them and sizes the background and the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Gui.SimulationEffect;
using Cyrotor.Unity.Simulation;
using UnityEngine;

public class PanelFeatureAntiSpyResume : PanelFeatureEffects
{
	public AgePrimitiveImage Background;

	public AgeTransform AntiSpyGroup;

	public AgePrimitiveLabel AntiSpyDescription;

	private string[] antiSpyResultTitles;

	private List<EffectDescription> effectDescriptions = new List<EffectDescription>();

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		// Assigned after base initialization, so it replaces whatever default the base set.
		this.defaultEffects = "%FeatureAntiSpyResultTitle";
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		// Computed once per loaded game; OnShow reads this array.
		DepartmentOfIntelligence.AntiSpyResult[] antiSpyResults = DepartmentOfIntelligence.GetAntiSpyResults();
		this.antiSpyResultTitles = new string[antiSpyResults.Length];
		for (int i = 0; i < antiSpyResults.Length; i++)
		{
			this.antiSpyResultTitles[i] = AgeLocalizer.Instance.LocalizeString(string.Format("%{0}Title", antiSpyResults[i]));
		}
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.effectDescriptions.Clear();
		// Any other context leaves the list empty, so the mapper loads no rows.
		if (this.context is SimulationPropertyTooltipData)
		{
			SimulationPropertyTooltipData simTooltipData = this.context as SimulationPropertyTooltipData;
			City city = simTooltipData.Context as City;
			float cityAntiSpyValue = DepartmentOfIntelligence.GetCityAntiSpyValue(city);
			float percentSum = 0f;
			float[] cityAntiSpyArray;
			// Fills one weight per result along with their total; each weight divided by that
			// total gives its share.
			DepartmentOfIntelligence.FillAntiSpyPercentArray(cityAntiSpyValue, out cityAntiSpyArray, out percentSum);
			// The prediction adds the city's RoundUpBonusPerTurn property, rounded to a whole
			// number, to the current anti-spy value.
			float predictionAntiSpyValue = cityAntiSpyValue + Mathf.Round(city.GetPropertyValue("RoundUpBonusPerTurn"));
			float predictionValue = 0f;
			float[] predictionCityAntiSpyArray;
			DepartmentOfIntelligence.FillAntiSpyPercentArray(predictionAntiSpyValue, out predictionCityAntiSpyArray, out predictionValue);
			string format = "{0}: {1}";
			IPlayerControllerRepositoryService playerControllerRepository = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
			int activePlayerEmpireIndex = playerControllerRepository.ActivePlayerController.Empire.Index;
			// The green suffix is added only for a rounding-up city that belongs to the active
			// player; other cities show just the title and percentage.
			if (city.IsRoundingUp && city.Empire.Index == activePlayerEmpireIndex)
			{
				format += " #12CA00#({2})#REVERT#";
			}
			for (int i = 0; i < cityAntiSpyArray.Length; i++)
			{
				string antiSpyResultTitle = this.antiSpyResultTitles[i];
				// Example: weights 1 and 3 with a total of 4 give shares of 0.25 and 0.75.
				float highBound = cityAntiSpyArray[i] / percentSum;
				EffectDescription effectDescription;
				if (city.IsRoundingUp && city.Empire.Index == activePlayerEmpireIndex)
				{
					// Example: a current share of 0.25 and a predicted share of 0.30 give 0.05,
					// shown with a leading "+". Negative differences get no added sign.
					float predictionBonus = predictionCityAntiSpyArray[i] / predictionValue - highBound;
					string predictionStr = (predictionBonus >= 0f) ? "+" : string.Empty;
					predictionStr += GuiFormater.FormatGui(predictionBonus, true, false, false, 1);
					effectDescription = new EffectDescription(string.Format(format, antiSpyResultTitle, GuiFormater.FormatGui(highBound, true, false, false, 1), predictionStr));
				}
				else
				{
					effectDescription = new EffectDescription(string.Format(format, antiSpyResultTitle, GuiFormater.FormatGui(highBound, true, false, false, 1)));
				}
				this.effectDescriptions.Add(effectDescription);
			}
		}
		// Rows are loaded before the base show, and the layout after it reads the mapper's height.
		base.EffectMapper.LoadEffects(this.effectDescriptions, true);
		yield return base.OnShow(parameters);
		// Places the group below the effect rows, including both top margins.
		this.AntiSpyGroup.Y = base.EffectMapper.GetComponent<AgeTransform>().Height + base.EffectMapper.GetComponent<AgeTransform>().PixelMarginTop + this.AntiSpyGroup.PixelMarginTop;
		this.AntiSpyDescription.Text = AgeLocalizer.Instance.LocalizeString("%EspionageAntiSpyDescription");
		// Height is the font line height times the number of wrapped lines, plus the label's top
		// and bottom margins.
		this.AntiSpyGroup.Height = (float)this.AntiSpyDescription.Font.LineHeight * (float)this.AntiSpyDescription.TextLines.Count + this.AntiSpyDescription.AgeTransform.PixelMarginTop + this.AntiSpyDescription.AgeTransform.PixelMarginBottom;
		this.Background.AgeTransform.Height = base.EffectMapper.GetComponent<AgeTransform>().Height + this.Title.GetComponent<AgeTransform>().Height;
		// The panel ends at the bottom of the anti-spy group.
		base.AgeTransform.Height = this.AntiSpyGroup.Y + this.AntiSpyGroup.Height;
		yield break;
	}
}
