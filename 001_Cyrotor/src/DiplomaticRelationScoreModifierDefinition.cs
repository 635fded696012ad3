/// <summary>
/// The definition of a modifier of a diplomatic relation's score.
/// </summary>
public class DiplomaticRelationScoreModifierDefinition
{
}
