/*
 * Each state is a StaticString name wrapped in an object, and the nested Names class holds the six
 * well-known names: unknown, war, truce, cold war, peace and alliance. A state built from one of
 * them has that name as its Name.
 */
using Cyrotor;

/// <summary>
/// A state of the relation between two empires.
/// </summary>
public class DiplomaticRelationState
{
	public DiplomaticRelationState(StaticString name)
	{
		this.Name = name;
	}

	public StaticString Name { get; private set; }

	/// <summary>
	/// The states' names.
	/// </summary>
	public static class Names
	{
		public static readonly StaticString Unknown = new StaticString("DiplomaticRelationStateUnknown");

		public static readonly StaticString War = new StaticString("DiplomaticRelationStateWar");

		public static readonly StaticString Truce = new StaticString("DiplomaticRelationStateTruce");

		public static readonly StaticString ColdWar = new StaticString("DiplomaticRelationStateColdWar");

		public static readonly StaticString Peace = new StaticString("DiplomaticRelationStatePeace");

		public static readonly StaticString Alliance = new StaticString("DiplomaticRelationStateAlliance");
	}
}
