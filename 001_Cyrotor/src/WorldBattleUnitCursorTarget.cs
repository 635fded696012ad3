/// <summary>
/// What the cursors highlight and select of a battle unit in the world.
/// </summary>
public class WorldBattleUnitCursorTarget : EntityWorldCursorTarget<WorldBattleUnit>
{
}
