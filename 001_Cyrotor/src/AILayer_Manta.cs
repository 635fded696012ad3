using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Gives each of the empire's manta armies (armies of mantas only) its commander, and its mission:
/// to gather resources (pillage) while it pillages or a point of interest may be pillaged, else to
/// explore the nearest zone not yet explored (a zone per region, kept from turn to turn).
/// </summary>
public class AILayer_Manta : AILayer
{
	public static readonly StaticString MantaUnitTag = new StaticString("UnitTypeManta");

	private readonly Dictionary<Region, MantaZone> zones = new Dictionary<Region, MantaZone>();

	public enum MantaMission
	{
		None,
		Exploration,
		Resource
	}

	public override void EvaluateNeeds()
	{
		AIEntity_Empire entity = (AIEntity_Empire)base.AIEntity;
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		foreach (Army army in entity.AIPlayer.Empire.GetAgency<DepartmentOfDefense>().Armies.Where((Army match) => match.StandardUnits.Count > 0 && match.StandardUnits.All((Unit unit) => unit.UnitDesign.Tags.Contains(AILayer_Manta.MantaUnitTag))))
		{
			AICommander_Manta commander = entity.Commanders.OfType<AICommander_Manta>().FirstOrDefault((AICommander_Manta match) => match.ForceArmyGUID == army.GUID);
			MantaMission mission = MantaMission.Exploration;
			MantaZone zone = this.GetZone(worldPositionningService.GetRegion(army.WorldPosition));
			if (army.IsPillaging || worldPositionningService.World.Regions.SelectMany((Region region) => region.PointOfInterests).Any((PointOfInterest pointOfInterest) => !pointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor) && DepartmentOfDefense.CanStartPillage(army, pointOfInterest, false)))
			{
				mission = MantaMission.Resource;
			}
			else if (zone.IsExplored)
			{
				Region region = worldPositionningService.World.Regions.Where((Region match) => !this.GetZone(match).IsExplored).OrderBy((Region match) => match.WorldPositions.Min((WorldPosition position) => worldPositionningService.GetDistance(army.WorldPosition, position))).FirstOrDefault();
				zone = (region == null) ? zone : this.GetZone(region);
			}
			if (commander == null)
			{
				entity.AddCommander(new AICommander_Manta
				{
					ForceArmyGUID = army.GUID,
					MantaBehavior = mission,
					MantaZone = zone
				});
			}
			else
			{
				commander.ChangeMantaMission(mission, zone);
			}
		}
	}

	private MantaZone GetZone(Region region)
	{
		MantaZone zone;
		if (!this.zones.TryGetValue(region, out zone))
		{
			zone = new MantaZone(region);
			this.zones.Add(region, zone);
		}
		return zone;
	}
}
