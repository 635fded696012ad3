/*
 * Contract for changing a diplomatic relation: its abilities, its score modifiers, its end-of-turn
 * update and its relation state.
 */
using Cyrotor;

public
interface IDiplomaticRelationManagment
{
    void AddDiplomaticAbility(DiplomaticAbilityDefinition diplomaticAbilityDefinition);
    void AddDiplomaticAbility(DiplomaticAbility diplomaticAbility);
    /// <summary>
    /// The multiplier defaults to 1 when it is omitted.
    /// </summary>
    int AddScoreModifier(DiplomaticRelationScoreModifierDefinition definition, float multiplier = 1);
    void EndTurnUpdate();
    int GetNumberOfScoreModifiersOfType(StaticString modifierName);
    int RemoveModifiers(System.Predicate<DiplomaticRelationScoreModifier> match);
    bool RemoveDiplomaticAbility(DiplomaticAbilityDefinition diplomaticAbilityDefinition);
    /// <summary>
    /// Removes a single modifier by id and reports the outcome as a bool, unlike the variants that
    /// remove by type or by predicate.
    /// </summary>
    bool RemoveScoreModifier(int modifierId);
    int RemoveScoreModifiersByType(StaticString modifierName);
    void SetDiplomaticRelationState(DiplomaticRelationState diplomaticRelationState);
}
