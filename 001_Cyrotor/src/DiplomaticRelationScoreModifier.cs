/// <summary>
/// A modifier of a diplomatic relation's score.
/// </summary>
public class DiplomaticRelationScoreModifier
{
}
