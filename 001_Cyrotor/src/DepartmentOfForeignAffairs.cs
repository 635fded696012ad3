using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The empire's relations with the other empires: unknown until they change.
/// </summary>
public class DepartmentOfForeignAffairs : Agency
{
	private readonly Dictionary<int, DiplomaticRelation> diplomaticRelations = new Dictionary<int, DiplomaticRelation>();

	public DepartmentOfForeignAffairs(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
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
}
