using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Xml;

/// <summary>
/// The empire's relations with the other empires: unknown until they change. Its XML holds each
/// relation's state.
/// </summary>
public class DepartmentOfForeignAffairs : Agency
{
	private readonly Dictionary<int, DiplomaticRelation> diplomaticRelations = new Dictionary<int, DiplomaticRelation>();

	public DepartmentOfForeignAffairs(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public event EventHandler<DiplomaticRelationStateChangeEventArgs> DiplomaticRelationStateChange;

	/// <summary>
	/// The faction trait with which an empire sees the orbs.
	/// </summary>
	public static readonly StaticString OrbHunterTrait = new StaticString("FactionTraitOrbHunter");

	/// <summary>
	/// Gets whether the empire sees the orbs through its faction's trait.
	/// </summary>
	public bool CanSeeOrbWithOrbHunterTrait
	{
		get
		{
			return base.Empire.SimulationObject.Tags.Contains(DepartmentOfForeignAffairs.OrbHunterTrait);
		}
	}

	public DiplomaticRelation GetDiplomaticRelation(Empire empire)
	{
		DiplomaticRelation diplomaticRelation;
		if (!this.diplomaticRelations.TryGetValue(empire.Index, out diplomaticRelation))
		{
			diplomaticRelation = new DiplomaticRelation(empire.Index, new DiplomaticRelationState(DiplomaticRelationState.Names.Unknown));
			this.diplomaticRelations.Add(empire.Index, diplomaticRelation);
		}
		return diplomaticRelation;
	}

	/// <summary>
	/// Whether this empire and the other know each other, each from its own side.
	/// </summary>
	public bool IsSymetricallyDiscovered(Empire empire)
	{
		DepartmentOfForeignAffairs other = empire.GetAgency<DepartmentOfForeignAffairs>();
		return this.GetDiplomaticRelation(empire).State.Name != DiplomaticRelationState.Names.Unknown && other != null && other.GetDiplomaticRelation((Empire)base.Empire).State.Name != DiplomaticRelationState.Names.Unknown;
	}

	public override void ReadXml(XmlReader reader)
	{
		base.ReadXml(reader);
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("DiplomaticRelations");
		for (int index = 0; index < count; index++)
		{
			DiplomaticRelation diplomaticRelation = new DiplomaticRelation(reader.GetAttribute<int>("OtherEmpireIndex"), new DiplomaticRelationState(reader.GetAttribute("State")));
			this.diplomaticRelations[diplomaticRelation.OtherEmpireIndex] = diplomaticRelation;
			reader.Skip();
		}
		reader.ReadEndElement("DiplomaticRelations");
	}

	public override void WriteXml(XmlWriter writer)
	{
		base.WriteXml(writer);
		writer.WriteStartElement("DiplomaticRelations");
		writer.WriteAttributeString<int>("Count", this.diplomaticRelations.Count);
		foreach (DiplomaticRelation diplomaticRelation in this.diplomaticRelations.Values)
		{
			writer.WriteStartElement("DiplomaticRelation");
			writer.WriteAttributeString<int>("OtherEmpireIndex", diplomaticRelation.OtherEmpireIndex);
			writer.WriteAttributeString("State", diplomaticRelation.State.Name);
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Whether this empire may attack an entity: one of no empire, or of another empire that it
	/// is not at peace, in truce or allied with.
	/// </summary>
	public bool CanAttack(IGameEntity gameEntity)
	{
		IGameEntityWithEmpire entityWithEmpire = gameEntity as IGameEntityWithEmpire;
		if (entityWithEmpire == null || entityWithEmpire.Empire == null)
		{
			return true;
		}
		if (entityWithEmpire.Empire.Index == base.Empire.Index)
		{
			return false;
		}
		StaticString state = this.GetDiplomaticRelation(entityWithEmpire.Empire).State.Name;
		return !new StaticString[] { DiplomaticRelationState.Names.Peace, DiplomaticRelationState.Names.Truce, DiplomaticRelationState.Names.Alliance }.Contains(state);
	}

	/// <summary>
	/// Whether the empire's armies may go on a tile: a tile of a region of the world, whatever the
	/// army (privateers or camouflaged).
	/// </summary>
	public bool CanMoveOn(WorldPosition worldPosition, bool isPrivateers, bool isCamouflaged)
	{
		return base.WorldPositionningService.GetRegion(worldPosition) != null;
	}

	/// <summary>
	/// Whether diplomacy lets this empire besiege a city: it may attack it.
	/// </summary>
	public bool CanBesiegeCity(City city)
	{
		return this.CanAttack(city);
	}

	/// <summary>
	/// Whether another empire is a friend of this one: at peace or allied with it.
	/// </summary>
	public bool IsFriend(Empire empire)
	{
		StaticString state = this.GetDiplomaticRelation(empire).State.Name;
		return state == DiplomaticRelationState.Names.Peace || state == DiplomaticRelationState.Names.Alliance;
	}
}
