/*
 * Shows up to three buttons, one for each kaiju whose regional effects reach the bound city,
 * picked by the tags Kaiju1, Kaiju2 and Kaiju3. Each visible button gets an influence tooltip and
 * the kaiju empire's colour, and clicking it hides the panel and centres the view on that kaiju.
 * The City setter moves the Refreshed subscription from one city to the next. City_Refreshed only
 * raises NeedRefresh, which is picked up by the refresh loop turned on in OnLoad. Show stays
 * hidden unless the last RefreshContent found at least one kaiju, so Bind, which refreshes, must
 * come first.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KaijuInfluencePanel : GuiPanel
{
	public AgeControlButton KaijuAButton;

	public AgeControlButton KaijuBButton;

	public AgeControlButton KaijuCButton;

	/// <summary>
	/// The distinct kaijus that own regional effects on the city; it is rebuilt on each refresh,
	/// and Show reads its count.
	/// </summary>
	private List<Kaiju> kaijusAffectingCity = new List<Kaiju>();

	/// <summary>
	/// The kaiju shown on button A, or null while that button is hidden; the click handler does
	/// nothing when it is null.
	/// </summary>
	private Kaiju kaijuAProvidingEffects;

	private Kaiju kaijuBProvidingEffects;

	private Kaiju kaijuCProvidingEffects;

	private City city;

	public City City
	{
		get
		{
			return city;
		}
		private set
		{
			// Unsubscribes from the old city before switching, so only the bound city triggers
			// refreshes; assigning null just unsubscribes.
			if (city != null)
			{
				city.Refreshed -= City_Refreshed;
			}
			city = value;
			if (city != null)
			{
				city.Refreshed += City_Refreshed;
			}
		}
	}

	public void Bind(City city)
	{
		City = city;
		RefreshContent();
	}

	public void Unbind()
	{
		if (City != null)
		{
			// Going through the setter removes the Refreshed handler from the old city.
			City = null;
		}
	}

	public override void RefreshContent()
	{
		// When unbound, the panel hides and returns without touching the previous buttons or kaiju
		// list.
		if (City == null)
		{
			if (base.IsVisible)
			{
				Hide(instant: true);
			}
			return;
		}
		base.RefreshContent();
		// Everything is reset before the rebuild, so a kaiju that no longer affects the city loses
		// its button.
		kaijuAProvidingEffects = null;
		kaijuBProvidingEffects = null;
		kaijuCProvidingEffects = null;
		KaijuAButton.AgeTransform.Visible = false;
		KaijuBButton.AgeTransform.Visible = false;
		KaijuCButton.AgeTransform.Visible = false;
		kaijusAffectingCity.Clear();
		IRegionalEffectsService service = Services.GetService<IGameService>().Game.Services.GetService<IRegionalEffectsService>();
		foreach (RegionalEffect regionalEffect in City.GetRegionalEffects())
		{
			// Effects whose owner is not a Kaiju are skipped, and the Contains check dedupes, so a
			// kaiju with two effects on the city is listed once.
			if (service.TryGetEffectOwner(regionalEffect.GUID, out IRegionalEffectsProviderGameEntity effectOwner) && effectOwner is Kaiju kaiju)
			{
				if (!kaijusAffectingCity.Contains(kaiju))
				{
					kaijusAffectingCity.Add(kaiju);
				}
			}
		}
		foreach (Kaiju kaiju in kaijusAffectingCity)
		{
			Unit gui = null;
			// Takes the first monster-tagged unit from the garrison or the army, depending on the
			// kaiju's mode; First throws if no unit carries the tag.
			gui = kaiju.OnGarrisonMode() ? kaiju.KaijuGarrison.Units.Where((Unit unit) => unit.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag)).First() : kaiju.KaijuArmy.Units.Where((Unit unit) => unit.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag)).First();
			GuiUnit guiUnit = new GuiUnit(gui);
			// The tag picks the button, so a kaiju with none of the three tags gets no button, and
			// a later kaiju with the same tag overwrites an earlier one.
			if (kaiju.SimulationObject.Tags.Contains("Kaiju1"))
			{
				KaijuAButton.AgeTransform.Visible = true;
				KaijuInfluenceInCityTooltipData clientData = new KaijuInfluenceInCityTooltipData(City, kaiju);
				// The tooltip key is the kaiju faction's name followed by "Influence".
				KaijuAButton.AgeTransform.AgeTooltip.Content = kaiju.KaijuEmpire.KaijuFaction.Name + "Influence";
				KaijuAButton.AgeTransform.AgeTooltip.Class = "Kaiju";
				KaijuAButton.AgeTransform.AgeTooltip.ClientData = clientData;
				kaijuAProvidingEffects = kaiju;
				KaijuAButton.GetComponent<AgePrimitiveImage>().TintColor = kaiju.Empire.Color;
			}
			else if (kaiju.SimulationObject.Tags.Contains("Kaiju2"))
			{
				KaijuBButton.AgeTransform.Visible = true;
				KaijuInfluenceInCityTooltipData clientData = new KaijuInfluenceInCityTooltipData(City, kaiju);
				KaijuBButton.AgeTransform.AgeTooltip.Content = kaiju.KaijuEmpire.KaijuFaction.Name + "Influence";
				KaijuBButton.AgeTransform.AgeTooltip.Class = "Kaiju";
				KaijuBButton.AgeTransform.AgeTooltip.ClientData = clientData;
				kaijuBProvidingEffects = kaiju;
				KaijuBButton.GetComponent<AgePrimitiveImage>().TintColor = kaiju.Empire.Color;
			}
			else if (kaiju.SimulationObject.Tags.Contains("Kaiju3"))
			{
				KaijuCButton.AgeTransform.Visible = true;
				KaijuInfluenceInCityTooltipData clientData = new KaijuInfluenceInCityTooltipData(City, kaiju);
				KaijuCButton.AgeTransform.AgeTooltip.Content = kaiju.KaijuEmpire.KaijuFaction.Name + "Influence";
				KaijuCButton.AgeTransform.AgeTooltip.Class = "Kaiju";
				KaijuCButton.AgeTransform.AgeTooltip.ClientData = clientData;
				kaijuCProvidingEffects = kaiju;
				KaijuCButton.GetComponent<AgePrimitiveImage>().TintColor = kaiju.Empire.Color;
			}
		}
	}

	public override void Show(params object[] parameters)
	{
		// The count comes from the last RefreshContent; with no kaiju found, the panel hides
		// instead of showing.
		if (kaijusAffectingCity.Count <= 0)
		{
			Hide(instant: true);
		}
		else
		{
			base.Show(parameters);
		}
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Drops any refresh still pending, so a hidden panel does not rebuild.
		NeedRefresh = false;
		yield return base.OnHide(instant);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		// Turns on the base panel's refresh loop, which City_Refreshed feeds through NeedRefresh.
		UseRefreshLoop = true;
	}

	protected override void OnUnloadGame(IGame game)
	{
		Hide(instant: true);
		// Unbinding removes the city subscription before the game goes away.
		Unbind();
		base.OnUnloadGame(game);
	}

	private void City_Refreshed(object sender)
	{
		NeedRefresh = true;
	}

	/// <summary>
	/// The view selects and centres the kaiju's active troops: its garrison, or its army while it
	/// walks.
	/// </summary>
	private void OnKaijuAButtonClickCB(GameObject obj)
	{
		if (kaijuAProvidingEffects != null)
		{
			Hide(instant: true);
			IViewService service = Services.GetService<IViewService>();
			if (service != null)
			{
				service.SelectAndCenter(kaijuAProvidingEffects, true);
			}
		}
	}

	private void OnKaijuBButtonClickCB(GameObject obj)
	{
		// Same as button A, but for the kaiju bound to button B.
		if (kaijuBProvidingEffects != null)
		{
			Hide(instant: true);
			IViewService service = Services.GetService<IViewService>();
			if (service != null)
			{
				service.SelectAndCenter(kaijuBProvidingEffects, true);
			}
		}
	}

	private void OnKaijuCButtonClickCB(GameObject obj)
	{
		// Same as button A, but for the kaiju bound to button C.
		if (kaijuCProvidingEffects != null)
		{
			Hide(instant: true);
			IViewService service = Services.GetService<IViewService>();
			if (service != null)
			{
				service.SelectAndCenter(kaijuCProvidingEffects, true);
			}
		}
	}
}
