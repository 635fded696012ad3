/// <summary>
/// An empire's relation with another empire.
/// </summary>
public class DiplomaticRelation
{
	public DiplomaticRelation(int otherEmpireIndex, DiplomaticRelationState state)
	{
		this.OtherEmpireIndex = otherEmpireIndex;
		this.State = state;
	}

	public int OtherEmpireIndex { get; private set; }

	public DiplomaticRelationState State { get; set; }
}
