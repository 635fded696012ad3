/*
 * Builds a panel of Kaiju technology frames and keeps the state they show up to date. SetupFrame
 * keeps only those entries in the science database that are visible Kaiju technologies whose GUI
 * element belongs to the era in UnlockEraDefinitionReference. It then creates one child frame per
 * technology and positions each one through SetupTechnology. SetupFrame must run first, because it
 * fills Technologies and creates the RefreshTechnology delegate that RefreshFrame passes on.
 * RefreshTechnology asks the game's Kaiju tech service for each technology's state for the bound
 * empire.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class KaijuUnlocksFrame : MonoBehaviour
{
	/// <summary>
	/// A technology is listed only when its GUI element's era reference, cast to string, equals
	/// this value.
	/// </summary>
	public static readonly string UnlockEraDefinitionReference = "TechnologyEraDefinitionKaiju";

	public AgeTransform TechnologiesContainer;

	public Transform TechnologyFramePrefab;

	/// <summary>
	/// Created once in SetupFrame and reused by every RefreshFrame call.
	/// </summary>
	private AgeTransform.RefreshTableItem<KaijuTechnologyDefinition> refreshTechnologyDelegate;

	/// <summary>
	/// Handed to each TechnologyFrame in SetupTechnology.
	/// </summary>
	private GameObject selectionClient;

	public Empire Empire { get; private set; }

	public List<KaijuTechnologyDefinition> Technologies { get; private set; }

	public void SetupFrame(Empire empire, GameObject client)
	{
		this.selectionClient = client;
		this.Empire = empire;
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(!(guiPanelHelper == null), "Unable to access GuiPanelHelper");

		// A new list is made on each call, so calling SetupFrame again replaces the previous
		// selection instead of appending to it.
		Technologies = new List<KaijuTechnologyDefinition>();
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		// This skips database entries that are not Kaiju technologies or are hidden. It also skips
		// entries with no registered GUI element, and entries whose element is not a
		// TechnologyGuiElement of the Kaiju era.
		foreach (DepartmentOfScience.ConstructibleElement constructibleElement in database.GetValues())
		{
			KaijuTechnologyDefinition kaijuTechnologyDefinition = constructibleElement as KaijuTechnologyDefinition;
			if (kaijuTechnologyDefinition == null)
			{
				continue;
			}
			if (kaijuTechnologyDefinition.Visibility == TechnologyDefinitionVisibility.Hidden)
			{
				continue;
			}
			GuiElement guiElement;
			if (!guiPanelHelper.TryGetGuiElement(kaijuTechnologyDefinition.Name, out guiElement))
			{
				continue;
			}
			TechnologyGuiElement technologyGuiElement = guiElement as TechnologyGuiElement;
			if (technologyGuiElement == null || (string)technologyGuiElement.TechnologyEraReference != KaijuUnlocksFrame.UnlockEraDefinitionReference)
			{
				continue;
			}
			this.Technologies.Add(kaijuTechnologyDefinition);
		}
		// Children are reserved from the prefab first, so there is one item for each selected
		// technology before they are bound.
		TechnologiesContainer.ReserveChildren(Technologies.Count, TechnologyFramePrefab, "Item");
		// The first binding pass positions the frames through SetupTechnology. Later passes
		// through RefreshFrame only update their state.
		this.TechnologiesContainer.RefreshChildrenIList<KaijuTechnologyDefinition>(Technologies, new AgeTransform.RefreshTableItem<KaijuTechnologyDefinition>(this.SetupTechnology), true, false);
		this.refreshTechnologyDelegate = new AgeTransform.RefreshTableItem<KaijuTechnologyDefinition>(this.RefreshTechnology);
	}

	private void SetupTechnology(AgeTransform tableitem, KaijuTechnologyDefinition technologyDefinition, int index)
	{
		TechnologyFrame component = tableitem.GetComponent<TechnologyFrame>();
		component.SetupTechnology(this.Empire, technologyDefinition, this.selectionClient);
		component.name = technologyDefinition.Name;
		if (component.TechnologyGuiElement != null)
		{
			// Layout coordinates come from the GUI element and are scaled in high-definition mode.
			// For example, X 100 with a factor of 2 gives 200.
			component.AgeTransform.X = (AgeUtils.HighDefinition ? component.TechnologyGuiElement.X * AgeUtils.HighDefinitionFactor : component.TechnologyGuiElement.X);
			component.AgeTransform.Y = (AgeUtils.HighDefinition ? component.TechnologyGuiElement.Y * AgeUtils.HighDefinitionFactor : component.TechnologyGuiElement.Y);
		}
		else
		{
			// Without a GUI element, the frame is logged as an error and placed at the origin.
			Diagnostics.LogError("The Kaiju Unlock {0} doesn't have a TechnologyGuiElement", new object[] { technologyDefinition.Name });
			component.AgeTransform.X = 0f;
			component.AgeTransform.Y = 0f;
		}
		// The in-progress sector is hidden, and activation is routed by method name to
		// OnSelectKaijuUnlockCB.
		component.InProgressSector.AgeTransform.Alpha = 0f;
		component.Button.OnActivateMethod = "OnSelectKaijuUnlockCB";
	}

	public void RefreshFrame()
	{
		TechnologiesContainer.RefreshChildrenIList<KaijuTechnologyDefinition>(Technologies, this.refreshTechnologyDelegate, true, false);
	}

	private void RefreshTechnology(AgeTransform tableitem, KaijuTechnologyDefinition technologyDefinition, int index)
	{
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		// The state is read from the game-scoped service on every refresh, so each call reflects
		// the current unlock state for Empire.
		IKaijuTechsService kaijuTechsService = gameService.Game.Services.GetService<IKaijuTechsService>();
		Diagnostics.Assert(kaijuTechsService != null);
		TechnologyFrame component = tableitem.GetComponent<TechnologyFrame>();
		component.Refresh(this.Empire, kaijuTechsService.GetTechnologyState(technologyDefinition, this.Empire));
	}

	public void SetSimpleMode(bool simple)
	{
		// In simple mode the tooltip is undocked, and in full mode it is docked.
		List<TechnologyFrame> children = this.TechnologiesContainer.GetChildren<TechnologyFrame>(true);
		for (int i = 0; i < children.Count; i++)
		{
			children[i].SetSimpleMode(simple);
			children[i].DockTooltip(!simple);
		}
	}
}
