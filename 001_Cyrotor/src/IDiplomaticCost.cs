using Cyrotor;
using Cyrotor.IO;

public
interface IDiplomaticCost : IBinarySerializable
{
    StaticString ResourceName { get; }

    /// <summary>
    /// Tells whether this cost can be converted to peace points.
    /// </summary>
    bool CanBeConvertedToPeacePoint { get; }

    IDiplomaticCost Clone();

    float GetValue(DiplomaticRelation diplomaticRelation);

    /// <summary>
    /// Value of the cost for the term, seen from the reference empire.
    /// </summary>
    float GetValueFor(Empire referenceEmpire, DiplomaticTerm diplomaticTerm);
}
