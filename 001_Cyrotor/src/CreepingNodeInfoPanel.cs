/*
 * Fills an info panel for one creeping node: a row of five district totals (food, industry,
 * science, dust, city points), a table of the strategic and luxury resources the node extracts,
 * the owning empire's logo and a buyout button. OnLoad pairs each district property with the value
 * label of its row in TotalValuesTable and sets up FIDS tooltips. OnLoadGame fetches the player
 * and season services and builds the row delegate for the resource table. RefreshContent does
 * nothing until Bind has stored a node, and it reads the two extraction lists that Bind creates.
 * Unbind and OnUnloadGame release what Bind and OnLoadGame set.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepingNodeInfoPanel : GuiPanel
{
	public AgePrimitiveImage OwningEmpireImage;

	public AgeTransform ResourcesTable;

	public AgeTransform NoResourcesTitle;

	public Transform ResourceLeechPrefab;

	public AgeTransform TotalValuesTable;

	public AgeTransform BuyoutButton;

	public AgePrimitiveLabel BuyoutLabel;

	/// <summary>
	/// Node shown by the panel; while it is null, RefreshContent returns at once and Unbind does
	/// nothing.
	/// </summary>
	private CreepingNode node;

	/// <summary>
	/// District property names in display order; entry i belongs to row i of TotalValuesTable and
	/// to entry i of valuesFIDS.
	/// </summary>
	private List<StaticString> typesFIDS;

	/// <summary>
	/// Value label of each TotalValuesTable row, collected in OnLoad from children named "2Value";
	/// the assert there expects one label per entry of typesFIDS.
	/// </summary>
	private List<AgePrimitiveLabel> valuesFIDS;

	private IPlayerControllerRepositoryService playerControllerRepositoryService;

	private ISeasonService seasonService;

	/// <summary>
	/// Row callback handed to the resource table; built in OnLoadGame and bound to UpdateResource.
	/// </summary>
	private AgeTransform.RefreshTableItem<ResourceDefinition> updateResourceDelegate;

	/// <summary>
	/// Parallel with creepingExtractionValues: entry i there is the amount of resource i here. Both
	/// are refilled on every refresh and read by index in UpdateResource.
	/// </summary>
	private List<ResourceDefinition> creepingExtractionResources;

	private List<float> creepingExtractionValues;

	public CreepingNode Node
	{
		get
		{
			return this.node;
		}
		set
		{
			this.node = value;
		}
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// The order of these five names decides which TotalValuesTable row shows which property.
		this.valuesFIDS = new List<AgePrimitiveLabel>();
		this.typesFIDS = new List<StaticString>();
		this.typesFIDS.Add(SimulationProperties.DistrictFood);
		this.typesFIDS.Add(SimulationProperties.DistrictIndustry);
		this.typesFIDS.Add(SimulationProperties.DistrictScience);
		this.typesFIDS.Add(SimulationProperties.DistrictDust);
		this.typesFIDS.Add(SimulationProperties.DistrictCityPoint);
		for (int i = 0; i < this.typesFIDS.Count; i++)
		{
			GuiElement guiElement;
			// This lookup passes no faction name; Bind repeats it with the faction of the node's
			// empire.
			base.GuiService.GuiPanelHelper.TryGetGuiElement(this.typesFIDS[i], out guiElement);
			if (guiElement != null)
			{
				ExtendedGuiElement extendedGuiElement = (ExtendedGuiElement)guiElement;
				// A property with no matching row gets no value label, which the assert below
				// reports.
				if (i < this.TotalValuesTable.GetChildren().Count)
				{
					int j = 0;
					AgeTransform element = this.TotalValuesTable.GetChildren()[i];
					while (j < element.GetChildren().Count)
					{
						AgeTransform child = element.GetChildren()[j];
						// Children are matched by name: "1Symbol" receives the small icon tinted
						// with the element colour, and "2Value" is kept as the value label and
						// given the same tint.
						if (child.name == "1Symbol")
						{
							Texture2D image;
							if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
							{
								child.GetComponent<AgePrimitiveImage>().Image = image;
								child.GetComponent<AgePrimitiveImage>().TintColor = extendedGuiElement.Color;
							}
						}
						else if (child.name == "2Value")
						{
							this.valuesFIDS.Add(child.GetComponent<AgePrimitiveLabel>());
							child.GetComponent<AgePrimitiveLabel>().TintColor = extendedGuiElement.Color;
						}
						j++;
					}
				}
			}
		}
		Diagnostics.Assert(this.typesFIDS.Count == this.valuesFIDS.Count, "CREEPING NODE INFO PANEL : Invalid number of value FIDS");
		// Tooltip setup stops at the first label that has no tooltip, so labels after it get none.
		int k = 0;
		while (k < this.valuesFIDS.Count)
		{
			if (this.valuesFIDS[k].AgeTransform.AgeTooltip == null)
			{
				break;
			}
			this.valuesFIDS[k].AgeTransform.AgeTooltip.Class = "FIDS";
			this.valuesFIDS[k].AgeTransform.AgeTooltip.Content = this.typesFIDS[k];
			// Each tooltip carries a SimulationPropertyTooltipData keyed on the property; Bind
			// later sets its Context to the node's point of interest.
			this.valuesFIDS[k].AgeTransform.AgeTooltip.ClientData = new SimulationPropertyTooltipData(this.typesFIDS[k], this.typesFIDS[k], null);
			k++;
		}
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.playerControllerRepositoryService = base.Game.Services.GetService<IPlayerControllerRepositoryService>();
		Diagnostics.Assert(this.playerControllerRepositoryService != null);
		this.seasonService = base.Game.Services.GetService<ISeasonService>();
		Diagnostics.Assert(this.seasonService != null);
		this.updateResourceDelegate = new AgeTransform.RefreshTableItem<ResourceDefinition>(this.UpdateResource);
	}

	protected override void OnUnload()
	{
		// Drops the tooltip data created in OnLoad, stopping at the first label without a tooltip
		// just as OnLoad did.
		for (int i = 0; i < this.valuesFIDS.Count; i++)
		{
			if (this.valuesFIDS[i].AgeTransform.AgeTooltip == null)
			{
				break;
			}
			this.valuesFIDS[i].AgeTransform.AgeTooltip.ClientData = null;
		}
		this.valuesFIDS = null;
		this.typesFIDS = null;
		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.Unbind();
		this.updateResourceDelegate = null;
		this.playerControllerRepositoryService = null;
		this.seasonService = null;
		base.OnUnloadGame(game);
	}

	public void Bind(CreepingNode node)
	{
		GuiElement guiElement = null;
		this.Node = node;
		for (int i = 0; i < this.typesFIDS.Count; i++)
		{
			// Passing the faction name of the node's empire lets icons and descriptions differ per
			// faction.
			base.GuiService.GuiPanelHelper.TryGetGuiElement(this.typesFIDS[i], out guiElement, this.Node.Empire.Faction.Name);
			if (guiElement != null)
			{
				ExtendedGuiElement extendedGuiElement = (ExtendedGuiElement)guiElement;
				if (i < this.TotalValuesTable.GetChildren().Count)
				{
					AgeTransform row = this.TotalValuesTable.GetChildren()[i];
					for (int j = 0; j < row.GetChildren().Count; j++)
					{
						// The row's own tooltip shows the element description as plain "Simple"
						// text.
						AgeTooltip component = row.GetComponent<AgeTooltip>();
						if (component != null)
						{
							component.Class = "Simple";
							component.Content = extendedGuiElement.Description;
						}
						AgeTransform child = row.GetChildren()[j];
						if (child.name == "1Symbol")
						{
							Texture2D image;
							if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out image))
							{
								child.GetComponent<AgePrimitiveImage>().Image = image;
								child.GetComponent<AgePrimitiveImage>().TintColor = extendedGuiElement.Color;
							}
							// Only the first "1Symbol" child is updated; the value label keeps the
							// tint it got in OnLoad.
							break;
						}
					}
				}
			}
			// Gives the property tooltip the node's point of interest as its context; Unbind sets
			// it back to null.
			SimulationPropertyTooltipData simulationPropertyTooltipData = this.valuesFIDS[i].AgeTransform.AgeTooltip.ClientData as SimulationPropertyTooltipData;
			if (simulationPropertyTooltipData != null)
			{
				simulationPropertyTooltipData.Context = this.Node.PointOfInterest;
			}
		}
		// New lists for each binding; RefreshCreepingExtraction clears and refills them on every
		// refresh.
		this.creepingExtractionResources = new List<ResourceDefinition>();
		this.creepingExtractionValues = new List<float>();
	}

	public void Unbind()
	{
		// A second call does nothing, since Node is null after the first one.
		if (this.Node != null)
		{
			this.creepingExtractionResources.Clear();
			this.creepingExtractionValues.Clear();
			this.creepingExtractionResources = null;
			this.creepingExtractionValues = null;
			for (int i = 0; i < this.valuesFIDS.Count; i++)
			{
				SimulationPropertyTooltipData simulationPropertyTooltipData = this.valuesFIDS[i].AgeTransform.AgeTooltip.ClientData as SimulationPropertyTooltipData;
				if (simulationPropertyTooltipData != null)
				{
					simulationPropertyTooltipData.Context = null;
				}
			}
			this.Node = null;
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// The totals table is made visible on every show.
		this.TotalValuesTable.Visible = true;
		yield break;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (this.Node == null)
		{
			return;
		}
		if (this.Node.Empire != null)
		{
			// The logo image is chosen relative to the active player's empire.
			GuiEmpire guiEmpire = new GuiEmpire(this.Node.Empire);
			this.OwningEmpireImage.Image = guiEmpire.GetImageTexture(GuiPanel.IconSize.LogoSmall, this.playerControllerRepositoryService.ActivePlayerController.Empire as Empire);
		}
		this.NoResourcesTitle.Visible = false;
		this.TotalValuesTable.Visible = true;
		CreepingNodeInfoPanel.RefreshCreepingExtraction(this.Node, this.creepingExtractionResources, this.creepingExtractionValues, this.ResourcesTable, this.ResourceLeechPrefab, this.updateResourceDelegate);
		for (int i = 0; i < this.typesFIDS.Count; i++)
		{
			if (i < this.valuesFIDS.Count)
			{
				// Each label is made fully opaque and its modifiers reset before the new value is
				// written.
				this.valuesFIDS[i].AgeTransform.Alpha = 1f;
				this.valuesFIDS[i].AgeTransform.ResetAllModifiers(true, false);
				float propertyValue = this.Node.GetPropertyValue(this.typesFIDS[i]);
				this.valuesFIDS[i].Text = GuiFormater.FormatGui(propertyValue, false, false, false, 0);
			}
		}
		// The cost is negated so that the transfer check sees it as a withdrawal. buyoutAmount is
		// passed by ref and may be changed by the check, so the label below reads the cost again.
		float buyoutAmount = -this.node.GetBuyoutCost();
		DepartmentOfTheTreasury departmentOfTheTreasury = this.Node.Empire.GetAgency<DepartmentOfTheTreasury>();
		bool enable = departmentOfTheTreasury.IsTransferOfResourcePossible(this.Node.Empire, this.Node.NodeDefinition.BuyoutCost.ResourceName, ref buyoutAmount);
		// Shown only when all three hold: the empire has the FactionTraitMimicsHeatWave tag, the
		// current season type is Season.ReadOnlyHeatWave, and the node is still under
		// construction. When hidden, enable has no visible effect.
		this.BuyoutButton.Visible = (this.Node.Empire.SimulationObject.Tags.Contains("FactionTraitMimicsHeatWave") && this.seasonService.GetCurrentSeason().SeasonDefinition.SeasonType == Season.ReadOnlyHeatWave && this.Node.IsUnderConstruction);
		// Enabled when the treasury reports the empire can pay the buyout cost.
		this.BuyoutButton.Enable = enable;
		this.BuyoutLabel.Text = GuiFormater.FormatInstantCost(this.Node.Empire, this.node.GetBuyoutCost(), this.Node.NodeDefinition.BuyoutCost.ResourceName, false, 1);
	}

	/// <summary>
	/// Static, so it works only on its arguments: it rebuilds the parallel lists from the resource
	/// database and then lays out the table. If the database is missing or the node has no empire,
	/// the lists are not cleared and the table is built from their previous contents.
	/// </summary>
	private static void RefreshCreepingExtraction(CreepingNode node, List<ResourceDefinition> resourceDefinitions, List<float> values, AgeTransform resourceTable, Transform creepingExtractionPrefab, AgeTransform.RefreshTableItem<ResourceDefinition> updateDelegate)
	{
		IDatabase<ResourceDefinition> database = Databases.GetDatabase<ResourceDefinition>(false);
		if (database != null && node.Empire != null)
		{
			resourceDefinitions.Clear();
			values.Clear();
			foreach (ResourceDefinition current in database)
			{
				// Only strategic and luxury resources are listed, and only those with a positive
				// amount; zero or negative amounts are left out.
				if (current.ResourceType == ResourceDefinition.Type.Strategic || current.ResourceType == ResourceDefinition.Type.Luxury)
				{
					// The amount is read from the first location definition's net property name
					// with "Node" in front, e.g. a net property named X is read as NodeX.
					string propertyName = "Node" + current.ResourceLocationDefinitions[0].NetResourcePropertyName;
					float propertyValue = node.GetPropertyValue(propertyName);
					if (propertyValue > 0f)
					{
						resourceDefinitions.Add(current);
						values.Add(propertyValue);
					}
				}
			}
		}
		if (resourceDefinitions.Count > 0)
		{
			// Height is zeroed before the children are arranged; the table is then shifted up by
			// half the height it has after arranging, e.g. a height of 80 gives an offset of -40.
			resourceTable.Height = 0f;
			resourceTable.ReserveChildren(resourceDefinitions.Count, creepingExtractionPrefab, "Resource");
			resourceTable.RefreshChildrenIList<ResourceDefinition>(resourceDefinitions, updateDelegate, false, false);
			resourceTable.Sort();
			resourceTable.ArrangeChildren();
			resourceTable.PixelOffsetTop = -0.5f * resourceTable.Height;
			resourceTable.ApplyDirtyStructure();
		}
		else
		{
			// With nothing to list, existing rows are hidden by alpha rather than removed.
			for (int i = 0; i < resourceTable.GetChildren().Count; i++)
			{
				resourceTable.GetChildren()[i].Alpha = 0f;
			}
		}
	}

	private void UpdateResource(AgeTransform tableitem, ResourceDefinition resourcePoint, int index)
	{
		// Row callback for RefreshChildrenIList: index picks the matching entries of the two
		// extraction lists, which are in the same order as the list given to the table. The row
		// tooltip is anchored on the whole resource table.
		ResourceLeech component = tableitem.GetComponent<ResourceLeech>();
		if (component != null)
		{
			component.RefreshContent(this.creepingExtractionResources[index], this.creepingExtractionValues[index], this.Node.Empire);
			component.AgeTransform.AgeTooltip.Anchor = this.ResourcesTable;
		}
	}
}
