using System.Collections;
using System.Linq;
using Cyrotor.Unity.Framework;

/// <summary>
/// The list of the technologies that the active player's empire (its panel's) can research (those the list
/// shows; the kaiju technologies have their own), one line each, with the one it picks
/// (TechnologyLine.CurrentTechnology) marked; a double click on a line researches the picked
/// technology.
/// </summary>
public class TechnologyListPanel : GuiPlayerControllerPanel
{
	public AgeTransform TechnologiesTable;

	public TechnologyLine TechnologyLinePrefab;

	private AgeTransform.RefreshTableItem<TechnologyDefinition> refreshTechnologyLine;

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (base.Empire == null)
		{
			return;
		}
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		TechnologyDefinition[] technologies = (database == null) ? new TechnologyDefinition[0] : database.OfType<TechnologyDefinition>().Where((TechnologyDefinition technology) => technology.Visibility == TechnologyDefinitionVisibility.Visible && !(technology is KaijuTechnologyDefinition)).ToArray();
		this.TechnologiesTable.ReserveChildren(technologies.Length, this.TechnologyLinePrefab.transform, "Technology");
		this.TechnologiesTable.RefreshChildrenIList<TechnologyDefinition>(technologies, this.refreshTechnologyLine, true, false);
	}

	public void OnToggleLine()
	{
		this.NeedRefresh = true;
	}

	/// <summary>
	/// Researches the technology that the double-clicked line picked.
	/// </summary>
	public void OnDoubleClickLine()
	{
		if (TechnologyLine.CurrentTechnology != null && base.Empire.GetAgency<DepartmentOfScience>().UnlockTechnology(TechnologyLine.CurrentTechnology, false))
		{
			TechnologyLine.CurrentTechnology = null;
		}
		this.NeedRefresh = true;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		this.Bind(base.PlayerController.Empire as Empire);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		base.UseRefreshLoop = true;
		this.TechnologyLinePrefab.AgeTransform.Visible = false;
		this.refreshTechnologyLine = delegate(AgeTransform tableItem, TechnologyDefinition technology, int index)
		{
			tableItem.GetComponent<TechnologyLine>().RefreshContent(technology, base.GuiService.GuiPanelHelper, this, base.Empire);
		};
	}
}
