/*
 * Contract for foreign affairs toward another empire: applying, adding or removing diplomatic
 * abilities, adding score modifiers, and setting the relation state by name.
 */
using Cyrotor;

public
interface IForeignAffairsManagment
{
    void ApplyDiplomaticRelationAbilityChange(Empire empireWithWhichTheAbilityChange, DiplomaticAbilityChange diplomaticAbilityChange);

    void AddDiplomaticRelationAbility(Empire empireWithWhichTheAbilityChange, StaticString diplomaticAbilityReference);

    void AddDiplomaticRelationScoreModifier(Empire empireWithWhichTheAbilityChange, StaticString diplomaticRelationScoreModifierReference);

    void RemoveDiplomaticRelationAbility(Empire empireWithWhichTheAbilityChange, StaticString diplomaticAbilityReference);

    /// <summary>
    /// notify defaults to true when it is omitted.
    /// </summary>
    void SetDiplomaticRelationState(Empire empireWithWhichTheStatusChange, StaticString diplomaticRelationStateName, bool notify = true);
}
