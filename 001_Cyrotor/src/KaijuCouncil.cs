using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The agency of a kaiju empire that keeps its kaiju: it spawns it, resting as a garrison of its
/// monster in a region.
/// </summary>
public class KaijuCouncil : Agency
{
	public static readonly StaticString ClassKaiju = new StaticString("ClassKaiju");

	public KaijuCouncil(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public Kaiju Kaiju { get; set; }

	/// <summary>
	/// Spawns the empire's kaiju on a tile: a garrison of its monster (the garrison, as the kaiju,
	/// holds the kaiju's class, with its slots), in the tile's region, which becomes the empire's
	/// region. The kaiju holds its faction's descriptors too, its kind's tag (Kaiju1 to Kaiju3)
	/// among them.
	/// </summary>
	public Kaiju SpawnKaiju(WorldPosition worldPosition)
	{
		KaijuEmpire kaijuEmpire = (KaijuEmpire)base.Empire;
		Kaiju kaiju = new Kaiju(base.GameEntityRepositoryService.GenerateGUID(), kaijuEmpire);
		kaiju.AddDescriptor(base.SimulationDescriptorDatabase.GetValue(KaijuCouncil.ClassKaiju), true);
		foreach (Cyrotor.Unity.Xml.XmlNamedReference reference in kaijuEmpire.Faction.Descriptors ?? new Cyrotor.Unity.Xml.XmlNamedReference[0])
		{
			kaiju.AddDescriptor(base.SimulationDescriptorDatabase.GetValue(reference.Name), true);
		}
		kaiju.KaijuGarrison = new KaijuGarrison(base.GameEntityRepositoryService.GenerateGUID(), worldPosition)
		{
			Kaiju = kaiju
		};
		kaiju.KaijuGarrison.AddDescriptor(base.SimulationDescriptorDatabase.GetValue(KaijuCouncil.ClassKaiju), true);
		UnitDesign monsterDesign = kaijuEmpire.FindMonsterDesign(false);
		if (monsterDesign != null)
		{
			Unit monster = DepartmentOfDefense.CreateUnitByDesign(base.GameEntityRepositoryService.GenerateGUID(), monsterDesign);
			base.GameEntityRepositoryService.Register(monster);
			kaiju.KaijuGarrison.AddUnit(monster);
		}
		kaiju.Region = base.WorldPositionningService.GetRegion(worldPosition);
		kaijuEmpire.Region = kaiju.Region;
		this.Kaiju = kaiju;
		kaijuEmpire.AddKaiju(kaiju);
		kaiju.Region.OnKaijuMovingIn(kaiju);
		base.GameEntityRepositoryService.Register(kaiju.KaijuGarrison);
		base.GameEntityRepositoryService.Register(kaiju);
		kaijuEmpire.SetPropertyBaseValue(SimulationProperties.SpawnedKaijusCounter, kaijuEmpire.GetPropertyValue(SimulationProperties.SpawnedKaijusCounter) + 1f);
		kaijuEmpire.Refresh(false);
		if (base.EventService != null)
		{
			base.EventService.Notify(new EventKaijuSpawned(kaijuEmpire, kaiju));
		}
		return kaiju;
	}

	/// <summary>
	/// A kaiju may settle on a land tile of a region that holds no city and no other kaiju, where
	/// no district stands and no army but its own.
	/// </summary>
	public static bool IsPositionValidForSettleKaiju(WorldPosition worldPosition, Kaiju kaiju)
	{
		IWorldPositionningService worldPositionningService = Services.GetService<Cyrotor.Unity.Game.IGameService>().Game.Services.GetService<IWorldPositionningService>();
		Region region = worldPositionningService.GetRegion(worldPosition);
		if (region == null || worldPositionningService.IsWaterTile(worldPosition) || region.City != null || worldPositionningService.GetDistrict(worldPosition) != null)
		{
			return false;
		}
		if (region.KaijuEmpire != null && (kaiju == null || region.KaijuEmpire != kaiju.KaijuEmpire))
		{
			return false;
		}
		Army army = worldPositionningService.GetArmyAtPosition(worldPosition);
		return army == null || (kaiju != null && army == kaiju.KaijuArmy);
	}

	/// <summary>
	/// The empire's kaiju rests on another tile: its garrison goes there, and the tile's region
	/// becomes the kaiju's and the empire's.
	/// </summary>
	public void MoveKaiju(WorldPosition worldPosition)
	{
		KaijuEmpire kaijuEmpire = (KaijuEmpire)base.Empire;
		this.Kaiju.Region.OnKaijuMovingOut(this.Kaiju);
		this.Kaiju.KaijuGarrison.MoveTo(worldPosition);
		this.Kaiju.Region = base.WorldPositionningService.GetRegion(worldPosition);
		kaijuEmpire.Region = this.Kaiju.Region;
		this.Kaiju.Region.OnKaijuMovingIn(this.Kaiju);
		this.Kaiju.CallRefreshProvidedRegionEffects();
	}

	/// <summary>
	/// Reads the empire's kaiju, if it has one: it rests in its region again, registered in the
	/// game, and goes back to the major empire that had tamed it.
	/// </summary>
	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		base.ReadXml(reader);
		if (!reader.IsStartElement("Kaiju"))
		{
			return;
		}
		int majorEmpireIndex = reader.GetAttribute<int>("MajorEmpireIndex");
		Kaiju kaiju = new Kaiju(reader.GetAttribute<ulong>("GUID"), (KaijuEmpire)base.Empire);
		reader.ReadElementSerializable(ref kaiju);
		kaiju.Region = base.WorldPositionningService.GetRegion(kaiju.WorldPosition);
		this.Kaiju = kaiju;
		((KaijuEmpire)base.Empire).AddKaiju(kaiju);
		kaiju.Region.OnKaijuMovingIn(kaiju);
		base.GameEntityRepositoryService.Register(kaiju.KaijuGarrison);
		base.GameEntityRepositoryService.Register(kaiju);
		if (majorEmpireIndex >= 0)
		{
			((Game)base.GameService.Game).GetEmpireByIndex<MajorEmpire>(majorEmpireIndex).TameKaiju(kaiju);
		}
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		base.WriteXml(writer);
		if (this.Kaiju != null)
		{
			Kaiju kaiju = this.Kaiju;
			writer.WriteElementSerializable(ref kaiju);
		}
	}

	/// <summary>
	/// After a battle, a kaiju whose active troops have no units left is lost: a tamed one is
	/// stunned and leaves its owner.
	/// </summary>
	public void CleanAfterEncounter(Garrison garrison, Encounter encounter)
	{
		if (garrison.UnitsCount == 0 && this.Kaiju != null && this.Kaiju.GetActiveTroops() == garrison)
		{
			if (this.Kaiju.MajorEmpire != null)
			{
				this.Kaiju.MajorEmpire.UntameKaiju(this.Kaiju, EventKaijuLost.KaijuLostReason.STUN, -1);
			}
			this.Kaiju = null;
		}
	}
}
