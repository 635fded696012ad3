using System.Collections.Generic;
using System.Collections.ObjectModel;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;

/// <summary>
/// An empire played by a player or the AI, with the full set of departments. The kaiju it tames
/// take part in its simulation until they are lost.
/// </summary>
public class MajorEmpire : Empire
{
	private readonly List<Kaiju> tamedKaijus = new List<Kaiju>();

	private readonly List<Player> players = new List<Player>();

	public MajorEmpire(StaticString name, Faction faction, int color) : base(name, faction, color)
	{
	}

	protected MajorEmpire()
	{
	}

	public ReadOnlyCollection<Kaiju> TamedKaijus
	{
		get
		{
			return this.tamedKaijus.AsReadOnly();
		}
	}

	/// <summary>
	/// Gets the tamed kaiju that rest in their garrison, rooted in a region.
	/// </summary>
	public ReadOnlyCollection<Kaiju> RootedKaijus
	{
		get
		{
			return this.tamedKaijus.FindAll((Kaiju kaiju) => kaiju.OnGarrisonMode()).AsReadOnly();
		}
	}

	/// <summary>
	/// Gets the players who play the empire.
	/// </summary>
	public List<Player> Players
	{
		get
		{
			return this.players;
		}
	}

	/// <summary>
	/// Gets the bits of the empires whose sight this empire's armies share through infiltration.
	/// </summary>
	public int ArmiesInfiltrationBits { get; set; }

	protected override void CreateAgencies()
	{
		base.CreateAgencies();
		base.AddAgency(new DepartmentOfTheInterior(this));
		base.AddAgency(new DepartmentOfDefense(this));
		base.AddAgency(new DepartmentOfScience(this));
		base.AddAgency(new DepartmentOfTheTreasury(this));
		base.AddAgency(new DepartmentOfTransportation(this));
		base.AddAgency(new DepartmentOfForeignAffairs(this));
		base.AddAgency(new DepartmentOfIndustry(this));
		base.AddAgency(new DepartmentOfEducation(this));
		base.AddAgency(new DepartmentOfIntelligence(this));
		base.AddAgency(new DepartmentOfPlanificationAndDevelopment(this));
		base.AddAgency(new DepartmentOfCreepingNodes(this));
		base.AddAgency(new DepartmentOfKaijuTechs(this));
		base.AddAgency(new DepartmentOfInternalAffairs(this));
	}

	/// <summary>
	/// Takes a wild kaiju from its kaiju empire: it and its troops become part of this empire's
	/// simulation, and the taming goes out.
	/// </summary>
	public void TameKaiju(Kaiju kaiju)
	{
		kaiju.KaijuEmpire.RemoveKaiju(kaiju);
		kaiju.MajorEmpire = this;
		this.tamedKaijus.Add(kaiju);
		base.AddChild(kaiju);
		base.AddChild(kaiju.GetActiveTroops());
		kaiju.Refresh(false);
		base.Refresh(false);
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventKaijuTamed(this, kaiju));
			eventService.Notify(new GlobalEventKaijuTamed(kaiju));
		}
	}

	/// <summary>
	/// Moves a tamed kaiju to rest on another tile, by a garrison action of the database: its
	/// garrison spends the action's points and the action cools down; the move goes out.
	/// </summary>
	public void RelocateKaiju(Kaiju kaiju, WorldPosition worldPosition, StaticString garrisonActionName)
	{
		kaiju.KaijuEmpire.GetAgency<KaijuCouncil>().MoveKaiju(worldPosition);
		IDatabase<GarrisonAction> garrisonActions = Databases.GetDatabase<GarrisonAction>(false);
		GarrisonAction garrisonAction;
		if (garrisonActions != null && garrisonActions.TryGetValue(garrisonActionName, out garrisonAction))
		{
			GarrisonAction.SpendSomeNumberOfActionPoints(kaiju.KaijuGarrison, garrisonAction.GetCostInActionPoints());
			GarrisonActionWithCooldown garrisonActionWithCooldown = garrisonAction as GarrisonActionWithCooldown;
			if (garrisonActionWithCooldown != null)
			{
				GarrisonActionWithCooldown.ApplyCooldown(kaiju.KaijuGarrison, garrisonActionWithCooldown.ComputeCooldownDuration(kaiju.KaijuGarrison));
			}
		}
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventKaijuRelocated(kaiju));
		}
	}

	/// <summary>
	/// Loses a tamed kaiju, set free or stunned: it goes back to the wild, to its kaiju empire.
	/// </summary>
	public void UntameKaiju(Kaiju kaiju, EventKaijuLost.KaijuLostReason reason, int instigatorEmpireIndex)
	{
		if (!this.tamedKaijus.Remove(kaiju))
		{
			return;
		}
		base.RemoveChild(kaiju);
		base.RemoveChild(kaiju.GetActiveTroops());
		kaiju.MajorEmpire = null;
		kaiju.KaijuEmpire.AddKaiju(kaiju);
		base.Refresh(false);
		IEventService eventService = Services.GetService<IEventService>();
		if (eventService != null)
		{
			eventService.Notify(new EventKaijuLost(this, kaiju, instigatorEmpireIndex, reason, base.Index));
			eventService.Notify(new EventKaijuReturnToWild(kaiju.KaijuEmpire, kaiju));
		}
	}
}
