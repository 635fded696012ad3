/// <summary>
/// Contract that checks a prerequisite for a providing empire and a receiving empire.
/// </summary>
public
interface IDiplomaticRelationPrerequisite
{
    bool Check(Empire empireWhichProvides, Empire empireWhichReceives);
}
