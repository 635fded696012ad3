/*
 * Shows an empire's Lavapool stock, with the resource symbol appended, and a tooltip about net
 * Lavapool. When DepartmentOfTheInterior reports that the empire cannot perform lavaformation, the
 * label text is cleared and any tooltip is emptied.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using UnityEngine;


public class LavapoolStockCounter : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgeTransform LavapoolStockCounterTitle;

	public AgePrimitiveLabel LavapoolStockCounterValue;

	public void RefreshContent(Empire empire)
	{
		DepartmentOfTheTreasury agency = empire.GetAgency<DepartmentOfTheTreasury>();
		Diagnostics.Assert(agency != null);
		if (DepartmentOfTheInterior.CanPerformLavaformation(empire))
		{
			// If the stock cannot be read or the resource has no GUI element, the label keeps
			// whatever text it had before.
			float stockValue = 0f;
			if (agency.TryGetResourceStockValue(empire.SimulationObject, DepartmentOfTheTreasury.Resources.Lavapool, out stockValue, false))
			{
				IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
				GuiElement guiElement;
				if (guiPanelHelper.TryGetGuiElement(DepartmentOfTheTreasury.Resources.Lavapool, out guiElement))
				{
					// The value and symbol are joined with no separator, for example 12 and its
					// symbol become "12" plus the symbol. The cast throws InvalidCastException if
					// the element is not an ExtendedGuiElement.
					LavapoolStockCounterValue.Text = string.Format("{0}{1}", stockValue, ((ExtendedGuiElement)guiElement).SymbolString);
				}
			}
			if (LavapoolStockCounterValue.AgeTransform.AgeTooltip != null)
			{
				// The tooltip describes the NetLavapool property for this empire, with
				// LavapoolStock as its stock name.
				SimulationPropertyTooltipData clientData = new SimulationPropertyTooltipData(SimulationProperties.NetLavapool, SimulationProperties.NetLavapool, empire)
				{
					Context = empire,
					StockName = SimulationProperties.LavapoolStock
				};
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.Class = "Lavapool";
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.Content = SimulationProperties.NetLavapool;
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.ClientData = clientData;
				return;
			}
		}
		else
		{
			// Clearing both text and tooltip keeps a counter from a previous refresh from staying
			// visible once lavaformation is unavailable.
			LavapoolStockCounterValue.Text = string.Empty;
			if (LavapoolStockCounterValue.AgeTransform.AgeTooltip != null)
			{
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.Class = null;
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.Content = null;
				LavapoolStockCounterValue.AgeTransform.AgeTooltip.ClientData = null;
			}
		}
	}
}
