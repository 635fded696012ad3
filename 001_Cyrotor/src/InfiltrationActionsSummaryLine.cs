/*
 * Displays one city's row in an infiltration summary list: the owning empire, the diplomatic
 * status toward the observing empire, the city's anti-spy level and any spy the observer has in
 * its garrison. Bind subscribes to refresh events of the city and of its empire. Those handlers
 * only set NeedRefresh, and the redraw happens later, when a caller invokes RefreshContent. Clicks
 * record the city in the static CurrentCity and forward a named message to the client object
 * passed to Bind. Unbind, also run from OnDestroy, removes the subscriptions.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using UnityEngine;
public class InfiltrationActionsSummaryLine : MonoBehaviour
{
	/// <summary>
	/// Shared by every line: the city of the line clicked most recently. It is set before the
	/// client is messaged, so the client's handler can read it.
	/// </summary>
	public static City CurrentCity;
	public HeroCard SpyCard;
	public AgePrimitiveLabel OwnerLabel;
	public AgePrimitiveLabel DiplomaticStatusNameLabel;
	public AgePrimitiveImage OwnerBackground;
	public AgePrimitiveLabel CityNameLabel;
	public AgePrimitiveLabel AntiSpyLevelLabel;
	public AgePrimitiveImage AntiSpyLevelGauge;
	public AgePrimitiveLabel EffectNameLabel;
	public AgePrimitiveLabel EffectDescriptionLabel;
	public AgePrimitiveLabel DurationLabel;
	public AgeControlToggle SelectionToggle;
	public AgeControlButton DoubleClickButton;
	/// <summary>
	/// Wrapper for the spy found in the city's garrison, null when there is none; it is handed to
	/// SpyCard whenever the spy changes.
	/// </summary>
	private GuiHero guiSpy;
	private GameObject selectionClient;
	/// <summary>
	/// The observer's intelligence agency, fetched in Bind; while it is null, UpdateSpyCard finds
	/// no spy and binds the card to null.
	/// </summary>
	private DepartmentOfIntelligence departmentOfIntelligence;
	public Empire Observer { get; set; }
	public AgeTransform AgeTransform
	{
		get
		{
			// Looked up on every access; when the component is missing, the assert fires and null
			// is returned.
			AgeTransform component = GetComponent<AgeTransform>();
			if (component == null)
			{
				Diagnostics.Assert(component != null, "The CityLine does not contain a AgeTransform component");
			}
			return component;
		}
	}
	public City City { get; private set; }
	public IComparable Comparable { get; set; }
	public ConstructionQueue ConstructionQueue { get; private set; }
	public bool NeedRefresh { get; set; }
	public PlayerController PlayerController { get; private set; }
	public bool ReadOnly { get; set; }
	public IWorldPositionningService WorldPositionningService { get; set; }
	private DepartmentOfForeignAffairs DepartmentOfForeignAffairs { get; set; }
	/// <summary>
	/// Rebinding the same city returns at once, so handlers are not subscribed twice. The
	/// observer's agencies are fetched before UpdateSpyCard runs, because it reads
	/// departmentOfIntelligence. city must not be null, since its Refreshed event is subscribed
	/// unconditionally.
	/// </summary>
	public void Bind(City city, Empire observer, GameObject client)
	{
		if (City == city)
		{
			return;
		}
		if (City != null)
		{
			Unbind();
		}
		Observer = observer;
		if (Observer != null)
		{
			departmentOfIntelligence = Observer.GetAgency<DepartmentOfIntelligence>();
			DepartmentOfForeignAffairs = Observer.GetAgency<DepartmentOfForeignAffairs>();
		}
		City = city;
		City.Refreshed += City_Refreshed;
		if (City.Empire != null)
		{
			City.Empire.Refreshed += Simulation_Refreshed;
		}
		selectionClient = client;
		UpdateSpyCard();
		// Marks the line for a full redraw on the next RefreshContent call.
		NeedRefresh = true;
	}
	public void Unbind()
	{
		PlayerController = null;
		WorldPositionningService = null;
		if (SpyCard != null)
		{
			SpyCard.Unbind();
		}
		if (City != null)
		{
			if (City.Empire != null)
			{
				City.Empire.Refreshed -= Simulation_Refreshed;
			}
			City.Refreshed -= City_Refreshed;
			City = null;
		}
		if (Observer != null)
		{
			departmentOfIntelligence = null;
			DepartmentOfForeignAffairs = null;
			Observer = null;
		}
		selectionClient = null;
		// GuiSimulation is a single shared instance, so clearing it here affects every user of it,
		// not only this line.
		GuiSimulation.Instance.Clear();
	}
	/// <summary>
	/// Does nothing unless Bind or a refresh event set NeedRefresh. It reads
	/// DepartmentOfForeignAffairs, which is set only when an observer was bound, so an observer is
	/// needed whenever a city with a region is shown.
	/// </summary>
	public void RefreshContent()
	{
		if (!NeedRefresh)
		{
			return;
		}
		// The flag is cleared before drawing, so the early returns below still leave it false
		// until the next event sets it again.
		NeedRefresh = false;
		AgeTransform.Enable = true;
		AgeTransform.StopSearchingForTooltips = false;
		AgeTransform.AgeTooltip.Content = string.Empty;
		UpdateSpyCard();
		AgeTransform.Visible = true;
		if (City != null && City.Region != null)
		{
			IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
			Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
			Region region = City.Region;
			DepartmentOfTheInterior departmentOfTheInterior = City.Empire.GetAgency<DepartmentOfTheInterior>();
			// The label gets the fraction of the city's anti-spy value (62 gives 0.62), while the
			// gauge takes a percentage, so it gets 62.
			float antiSpyLevel = DepartmentOfIntelligence.GetCityAntiSpyValue(City) / 100f;
			AntiSpyLevelLabel.Text = GuiFormater.FormatGui(antiSpyLevel, true, true, false, 0);
			AntiSpyLevelGauge.AgeTransform.PercentRight = 100f * antiSpyLevel;
			GuiFaction guiFaction = new GuiFaction(City.Empire.Faction);
			OwnerLabel.Text = guiFaction.Icon + " " + City.Empire.LocalizedName;
			OwnerLabel.TintColor = City.Empire.Color;
			OwnerBackground.TintColor = City.Empire.Color;
			IGuiPanelHelper guiPanelHelper2 = Services.GetService<IGuiService>().GuiPanelHelper;
			Diagnostics.Assert(guiPanelHelper2 != null, "Unable to access GuiPanelHelper");
			DiplomaticRelation diplomaticRelation = DepartmentOfForeignAffairs.GetDiplomaticRelation(City.Empire);
			// Without a relation or state the method stops here. The city name, the main-city
			// symbol and the spy card are then not updated on this pass.
			if (diplomaticRelation == null || diplomaticRelation.State == null)
			{
				return;
			}
			if (!guiPanelHelper2.TryGetGuiElement(diplomaticRelation.State.Name, out var element))
			{
				Diagnostics.LogWarning("Cannot find a GuiElement for the diplomatic relation state {0}", diplomaticRelation.State.Name);
				DiplomaticStatusNameLabel.AgeTransform.Visible = false;
				return;
			}
			DiplomaticStatusNameLabel.Text = element.Title;
			CityNameLabel.Text = region.LocalizedName;
			// Only the owner's main city gets the localized main-city symbol placed before its
			// region name.
			if (departmentOfTheInterior != null && departmentOfTheInterior.MainCityGUID == City.GUID)
			{
				CityNameLabel.Text = AgeLocalizer.Instance.LocalizeString("%MainCitySymbol") + CityNameLabel.Text;
			}
			SpyCard.RefreshContent(false, false);
		}
	}
	protected virtual void OnDestroy()
	{
		Unbind();
	}
	/// <summary>
	/// Event handlers only raise the flag; the actual redraw waits for RefreshContent.
	/// </summary>
	private void City_Refreshed(object sender)
	{
		NeedRefresh = true;
	}
	private void OnDoubleClickLineCB(GameObject obj)
	{
		InfiltrationActionsSummaryLine.CurrentCity = City;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnDoubleClickCityLine");
		}
	}
	private void OnSwitchLine(GameObject obj)
	{
		InfiltrationActionsSummaryLine.CurrentCity = City;
		SelectionToggle.State = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnSelectCity");
		}
	}
	private void Simulation_Refreshed(object sender)
	{
		NeedRefresh = true;
	}
	private void UpdateSpyCard()
	{
		if (!(SpyCard != null))
		{
			return;
		}
		Unit theUnit = null;
		InfiltrationProcessus.InfiltrationState spyState = InfiltrationProcessus.InfiltrationState.None;
		if (departmentOfIntelligence != null)
		{
			// Fills theUnit and spyState; spyState is not used further in this method.
			departmentOfIntelligence.TryGetSpyOnGarrison(City, out theUnit, out spyState);
		}
		// The card is rebound only when the spy changes. For example, when a spy leaves, theUnit
		// becomes null, the inspection button is disabled and the card is bound to null.
		if (!(SpyCard.Hero == theUnit))
		{
			if (theUnit != null)
			{
				guiSpy = new GuiHero(theUnit, null);
				if (SpyCard.HeroInspectionButton != null)
				{
					SpyCard.HeroInspectionButton.AgeTransform.Enable = true;
				}
			}
			else
			{
				guiSpy = null;
				if (SpyCard.HeroInspectionButton != null)
				{
					SpyCard.HeroInspectionButton.AgeTransform.Enable = false;
				}
			}
			SpyCard.Bind(guiSpy, Observer, base.gameObject);
			if (SpyCard.HeroInspectionButton != null)
			{
				AgeTooltip ageTooltip = SpyCard.HeroInspectionButton.AgeTransform.AgeTooltip;
				if (ageTooltip != null)
				{
					// The tooltip is typed as a unit tooltip and carries the spy wrapper as its
					// data.
					if (guiSpy != null)
					{
						ageTooltip.Class = "Unit";
						ageTooltip.ClientData = guiSpy;
						ageTooltip.Content = guiSpy.Title;
					}
					else
					{
						ageTooltip.Class = string.Empty;
					}
				}
			}
		}
	}
	/// <summary>
	/// Re-enables the line and flags a redraw after an order reply, then passes the reply on to the
	/// client by message name.
	/// </summary>
	private void OnOrderResponse(object sender, TicketRaisedEventArgs args)
	{
		AgeTransform.Enable = true;
		NeedRefresh = true;
		if (selectionClient != null)
		{
			selectionClient.SendMessage("OnOrderResponse");
		}
	}
}
