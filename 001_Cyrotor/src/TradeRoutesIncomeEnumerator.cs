using System.Text;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// Shows what the trade routes bring to a city: each income that the GUI's trade route incomes
/// definition names, with the city's value of it and its symbol.
/// </summary>
public class TradeRoutesIncomeEnumerator : MonoBehaviour
{
	public static readonly Cyrotor.StaticString IncomesDefinitionName = "TradeRouteIncomes";

	public AgePrimitiveLabel IncomesLabel;

	public Empire Empire { get; private set; }

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void Bind(Empire empire)
	{
		this.Empire = empire;
	}

	public void Unbind()
	{
		this.Empire = null;
	}

	public void ShowCityTradeRoutesIncome(City city)
	{
		StringBuilder incomes = new StringBuilder();
		GuiTradeRouteIncomesDefinition definition;
		IDatabase<GuiTradeRouteIncomesDefinition> database = Databases.GetDatabase<GuiTradeRouteIncomesDefinition>(false);
		if (database != null && database.TryGetValue(TradeRoutesIncomeEnumerator.IncomesDefinitionName, out definition) && definition.TradeRouteIncomes != null)
		{
			IGuiService guiService = Services.GetService<IGuiService>();
			foreach (GuiTradeRouteIncomesDefinition.TradeRouteIncomeDescription income in definition.TradeRouteIncomes)
			{
				incomes.AppendFormat("{0}{1} {2}", (incomes.Length > 0) ? "  " : string.Empty, GuiFormater.FormatGui(city.GetPropertyValue(income.Value)), guiService.FormatSymbol(income.Value));
			}
		}
		this.IncomesLabel.Text = incomes.ToString();
	}
}
