/*
 * Fills a sortable table with one KaijuLine for each rooted kaiju of the bound empire. Selection
 * works like radio buttons and is shared through the static KaijuLine.CurrentKaiju. OnShow can
 * take a starting garrison and a selection client that is passed to every line. RefreshContent
 * rebuilds the lines through the delegate set in OnLoadGame, then sorts them and enforces the
 * radio selection. While the panel is visible, the empire's Refreshed event triggers that rebuild,
 * and OnHide unbinds every line and clears the shared selection.
 */
using Cyrotor;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class KaijuListPanel : GuiPanel
{
	public delegate int CompareLine(KaijuLine l, KaijuLine r);

	public const string LastSortString = "ZZZZZZZ";

	public AgeTransform Background;

	public AgeTransform TitleGroup;

	public Transform KaijuLinePrefab;

	public Transform ResourceLeechPrefab;

	public AgeTransform KaijusTable;

	public SortButtonsContainer SortsContainer;

	/// <summary>
	/// Set in OnLoadGame and cleared in OnUnloadGame; RefreshContent hands it to the table, so a
	/// rebuild needs a loaded game.
	/// </summary>
	private AgeTransform.RefreshTableItem<Kaiju> refreshKaijuLineDelegate;

	private GameObject selectionClient;

	private bool readOnly;

	public Empire Empire { get; private set; }

	/// <summary>
	/// Replaced with the empire's rooted kaijus on each refresh and set to null on hide.
	/// </summary>
	public ReadOnlyCollection<Kaiju> KaijuGarrisons { get; set; }

	public bool ReadOnly
	{
		get
		{
			return readOnly;
		}
		set
		{
			readOnly = value;
			// A change takes effect at once only while the panel is visible.
			if (base.IsVisible)
			{
				RefreshContent();
			}
		}
	}

	public GameObject RefreshClient { get; set; }

	public void Bind(Empire empire, GameObject refreshClient)
	{
		Empire = empire;
		RefreshClient = refreshClient;
		// Bind does not refresh on its own; a later empire refresh, or an explicit RefreshContent,
		// fills the table.
		Empire.Refreshed += Simulation_Refreshed;
	}

	public void EnforceRadio()
	{
		for (int i = 0; i < KaijusTable.GetChildren().Count; i++)
		{
			KaijuLine component = KaijusTable.GetChildren()[i].GetComponent<KaijuLine>();
			// A line's toggle is on only when its garrison is the shared CurrentKaiju, and every
			// other toggle is switched off.
			component.SelectionToggle.State = (component.KaijuGarrison == KaijuLine.CurrentKaiju);
		}
	}

	public void Unbind()
	{
		if (Empire != null)
		{
			Empire.Refreshed -= Simulation_Refreshed;
			Empire = null;
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		if (Empire != null)
		{
			KaijuGarrisons = (Empire as MajorEmpire).RootedKaijus;
			KaijusTable.Height = 0f;
			// Reserves one line per kaiju before the delegate fills them in.
			KaijusTable.ReserveChildren(KaijuGarrisons.Count, KaijuLinePrefab, "KaijuLine");
			KaijusTable.RefreshChildrenIList(KaijuGarrisons, refreshKaijuLineDelegate, true, false);
			KaijusTable.ArrangeChildren();
			SortedLinesTable component = KaijusTable.GetComponent<SortedLinesTable>();
			if (component != null)
			{
				// Sorting happens only if the table carries a SortedLinesTable component.
				component.SortLines();
			}
			// Runs after sorting, so the toggles match the lines in their final order.
			EnforceRadio();
		}
	}

	protected override IEnumerator OnHide(bool instant)
	{
		List<KaijuLine> children = KaijusTable.GetChildren<KaijuLine>(true);
		for (int i = 0; i < children.Count; i++)
		{
			// Every line is unselected and unbound, and the shared selection is cleared, so the
			// next show starts clean.
			children[i].SelectionToggle.State = false;
			children[i].Unbind();
		}
		KaijuLine.CurrentKaiju = null;
		KaijuGarrisons = null;
		SortsContainer.UnsetContent();
		yield return base.OnHide(instant);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// A static prefab shared by all KaijuLine instances.
		KaijuLine.ResourceLeechPrefab = ResourceLeechPrefab;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		refreshKaijuLineDelegate = RefreshKaijuLine;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		// Both values are reset first; a first parameter that is not a KaijuGarrison leaves
		// CurrentKaiju null.
		KaijuLine.CurrentKaiju = null;
		selectionClient = null;
		if (parameters.Length > 0)
		{
			KaijuLine.CurrentKaiju = (parameters[0] as KaijuGarrison);
			if (parameters.Length > 1)
			{
				selectionClient = (parameters[1] as GameObject);
			}
		}
		// The sort buttons are attached on show and detached again in OnHide.
		SortsContainer.SetContent(KaijuLinePrefab, "KaijuLine", null);
	}

	protected override void OnUnloadGame(Cyrotor.Unity.Game.IGame game)
	{
		KaijusTable.DestroyAllChildren();
		refreshKaijuLineDelegate = null;
		base.OnUnloadGame(game);
	}

	private void Simulation_Refreshed(object sender)
	{
		if (base.IsVisible)
		{
			RefreshContent();
		}
	}

	private void RefreshKaijuLine(AgeTransform tableitem, Kaiju kaiju, int index)
	{
		tableitem.StartNewMesh = true;
		KaijuLine component = tableitem.GetComponent<KaijuLine>();
		// selectionClient is null when the panel is shown with fewer than two parameters.
		component.Bind(kaiju, selectionClient);
		// Each line is refreshed right after it is bound.
		component.RefreshContent();
		component.AgeTransform.Enable = true;
	}
}
