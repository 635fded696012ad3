/// <summary>
/// The score of a diplomatic relation, made up of its modifiers.
/// </summary>
public class DiplomaticRelationScore
{
	/// <summary>
	/// What one modifier adds to the score.
	/// </summary>
	public class ModifiersData
	{
		public Cyrotor.StaticString Name { get; set; }

		public float TotalValue { get; set; }
	}
}
