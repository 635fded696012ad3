/*
 * Lists an empire's resources of one ResourceType as a table of ResourceGuiStock rows, showing a
 * label when none of them is showing. OnLoad loads every resource definition and creates the row
 * delegate. RefreshContent filters the definitions by type, unbinds the old rows and refills the
 * table, and each row is bound to the empire, given its definition and sized to a fixed width. The
 * row width comes from ResourceType and the table's width and spacing. Changes to the empire's
 * city collection refresh the existing rows while the panel is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class ResourceEnumerator : GuiPlayerControllerPanel
{
	public ResourceEnumerator()
	{
	}

	public ResourceDefinition.Type ResourceType
	{
		get
		{
			return this.resourceType;
		}
		set
		{
			// The width is recomputed only when the type actually changes, so assigning the
			// current type again has no effect.
			if (this.resourceType != value)
			{
				this.resourceType = value;
				this.ComputeResourceGuiStockWidth();
			}
		}
	}

	private DepartmentOfTheInterior DepartmentOfTheInterior
	{
		get
		{
			return this.departmentOfTheInterior;
		}
		set
		{
			// Moves the cities-changed handler from the old department to the new one, so only the
			// bound empire's city changes refresh the rows.
			if (this.departmentOfTheInterior != null)
			{
				this.departmentOfTheInterior.CitiesCollectionChanged -= this.DepartmentOfTheInterior_CitiesCollectionChanged;
			}
			this.departmentOfTheInterior = value;
			if (this.departmentOfTheInterior != null)
			{
				this.departmentOfTheInterior.CitiesCollectionChanged += this.DepartmentOfTheInterior_CitiesCollectionChanged;
			}
		}
	}

	public override void Bind(Empire empire)
	{
		base.Bind(empire);
		this.DepartmentOfTheInterior = this.Empire.GetAgency<DepartmentOfTheInterior>();
		// Rows that already exist are rebound to the new empire right away, and the table is
		// rebuilt only when the panel is visible.
		List<ResourceGuiStock> children = this.ResourcesTable.GetChildren<ResourceGuiStock>(true);
		for (int i = 0; i < children.Count; i++)
		{
			children[i].Bind(empire);
		}
		if (!base.IsVisible)
		{
			return;
		}
		this.RefreshContent();
	}

	public override void RefreshContent()
	{
		if (this.Empire == null)
		{
			return;
		}
		// filteredResources exists only between OnLoad and OnUnload, so a refresh outside that
		// window returns early.
		if (this.filteredResources == null)
		{
			return;
		}
		this.filteredResources.Clear();
		if (this.resourceDefinitions == null || this.resourceDefinitions.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < this.resourceDefinitions.Length; i++)
		{
			ResourceDefinition resourceDefinition = this.resourceDefinitions[i];
			if (resourceDefinition.ResourceType == this.ResourceType)
			{
				bool flag = true;
				if (flag)
				{
					this.filteredResources.Add(resourceDefinition);
				}
			}
		}
		// Every existing row is released before the table is refilled. The delegate then rebinds
		// each reserved row to the empire and gives it a definition.
		this.UnbindResourceGuiStocks();
		this.ResourcesTable.ReserveChildren(this.filteredResources.Count, this.ResourceStockPrefab, "Item");
		this.ResourcesTable.RefreshChildrenIList<ResourceDefinition>(this.filteredResources, this.refreshDelegate, true, false);
		this.ShowMessageIfNoResource();
	}

	public override void Unbind()
	{
		this.UnbindResourceGuiStocks();
		this.DepartmentOfTheInterior = null;
		if (this.Empire != null)
		{
			base.Unbind();
		}
	}

	protected void OnApplyHighDefinition(float scale)
	{
		// Scales the computed row width. Calling this twice applies the factor twice.
		this.resourceGuiStockWidth *= scale;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.Unbind();
		this.ResourcesTable.DestroyAllChildren();
		// filteredResources is cleared here without a null check, so this runs only while the
		// panel is loaded.
		this.filteredResources.Clear();
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.refreshDelegate = new AgeTransform.RefreshTableItem<ResourceDefinition>(this.RefreshResourceStock);
		this.resourceDefinitions = Databases.GetDatabase<ResourceDefinition>(false).GetValues();
		this.filteredResources = new List<ResourceDefinition>();
		yield break;
	}

	protected override void OnUnload()
	{
		this.filteredResources.Clear();
		this.filteredResources = null;
		this.resourceDefinitions = null;
		this.refreshDelegate = null;
		base.OnUnload();
	}

	private void ComputeResourceGuiStockWidth()
	{
		if (this.resourceType == ResourceDefinition.Type.Strategic)
		{
			// Strategic rows fit six to a line with five gaps between them. For example, a table
			// 620 wide with spacing 10 gives (620 - 50) / 6 = 95. Luxury rows fit five to a line
			// with four gaps, giving (620 - 40) / 5 = 116.
			this.resourceGuiStockWidth = (this.ResourcesTable.Width - this.ResourcesTable.HorizontalSpacing * 5f) / StrategicResourcesPerLine;
		}
		else
		{
			this.resourceGuiStockWidth = (this.ResourcesTable.Width - this.ResourcesTable.HorizontalSpacing * 4f) / LuxuryResourcesPerLine;
		}
	}

	private void DepartmentOfTheInterior_CitiesCollectionChanged(object sender, CollectionChangeEventArgs e)
	{
		if (!base.IsVisible)
		{
			return;
		}
		List<ResourceGuiStock> children = this.ResourcesTable.GetChildren<ResourceGuiStock>(true);
		for (int i = 0; i < children.Count; i++)
		{
			children[i].RefreshContent();
		}
	}

	private void RefreshResourceStock(AgeTransform tableitem, ResourceDefinition definition, int index)
	{
		if (this.Empire == null)
		{
			return;
		}
		ResourceGuiStock resourceGuiStock = tableitem.GetComponent<ResourceGuiStock>();
		if (resourceGuiStock != null)
		{
			resourceGuiStock.Bind(this.Empire);
			resourceGuiStock.SetContent(definition);
			resourceGuiStock.RefreshContent();
			resourceGuiStock.AgeTransform.AgeTooltip.Anchor = this.ResourcesTable;
			// The width is rounded down so that a full line of rows never exceeds the table width.
			resourceGuiStock.AgeTransform.Width = Mathf.Floor(this.resourceGuiStockWidth);
		}
	}

	private void UnbindResourceGuiStocks()
	{
		List<ResourceGuiStock> children = this.ResourcesTable.GetChildren<ResourceGuiStock>(true);
		for (int i = 0; i < children.Count; i++)
		{
			children[i].UnsetContent();
			children[i].Unbind();
		}
	}

	private void ShowMessageIfNoResource()
	{
		// The label shows when the table has no rows or when every row reports Hidden. A single
		// row that is not hidden hides the label.
		bool visible = true;
		List<ResourceGuiStock> children = this.ResourcesTable.GetChildren<ResourceGuiStock>(true);
		for (int i = 0; i < children.Count; i++)
		{
			if (!children[i].Hidden)
			{
				visible = false;
			}
		}
		this.NoResourceDiscoveredLabel.AgeTransform.Visible = visible;
	}

	private const int StrategicResourcesPerLine = 6;

	private const int LuxuryResourcesPerLine = 5;

	public AgeTransform ResourcesTable;

	public Transform ResourceStockPrefab;

	public AgePrimitiveLabel NoResourceDiscoveredLabel;

	private ResourceDefinition[] resourceDefinitions;

	private DepartmentOfTheInterior departmentOfTheInterior;

	private List<ResourceDefinition> filteredResources;

	private AgeTransform.RefreshTableItem<ResourceDefinition> refreshDelegate;

	private ResourceDefinition.Type resourceType;

	private float resourceGuiStockWidth;
}
