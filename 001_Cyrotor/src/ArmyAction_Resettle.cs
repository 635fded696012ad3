/*
 * Decides whether an army may resettle on its current tile. The army must be on land, must be
 * given no parameters and must hold at least one unit with the resettle ability, and the interior
 * department must allow colonizing the region there. Each refusal adds one flag to failureFlags
 * and returns false. Being locked in battle blocks a case that would otherwise pass.
 */
using System.Collections.Generic;
using System.Linq;

using Cyrotor;

[ArmyActionResettleWorldPlacementCursorAttribute]
public class ArmyAction_Resettle : ArmyAction
{
    public override bool CanExecute(Army army, ref List<Cyrotor.StaticString> failureFlags, params object[] parameters)
    {
        if (!base.CanExecute(army, ref failureFlags, parameters))
        {
            return false;
        }

        if (army.IsNaval)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }

        if (parameters != null && parameters.Length > 0)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }

        // Stays false for an army with no units. Otherwise the loop stops at the first unit
        // holding the resettle ability.
        bool bHaveResettleUnit = false;

        foreach (Unit unit in army.Units)
        {
            if (unit.CheckUnitAbility(UnitAbility.ReadonlyResettle, -1))
            {
                bHaveResettleUnit = true;
                break;
            }
        }

        if (bHaveResettleUnit)
        {
            DepartmentOfTheInterior departmentOfTheInterior = army.Empire.GetAgency<DepartmentOfTheInterior>();

            if (departmentOfTheInterior != null)
            {
                // Battle is checked only after colonizing is allowed, so a refused region reports
                // its terrain or colonization flag rather than the battle flag.
                if (departmentOfTheInterior.CanColonizeRegion(army.WorldPosition, this, true))
                {
                    if (army.IsInEncounter)
                    {
                        failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                        return false;
                    }

                    return true;
                }
                else
                {
                    // When colonizing is refused, the flag separates two causes: terrain the
                    // empire cannot build on, and otherwise a region already colonized.
                    if (!departmentOfTheInterior.CanConstructAtWorldPosition(army.WorldPosition, army.Empire.Index))
                    {
                        failureFlags.Add(ArmyAction_Colonization.TerrainNotConstructible);
                    }
                    else
                    {
                        failureFlags.Add(ArmyAction_Colonization.RegionAlreadyColonized);
                    }

                    return false;
                }
            }

            // Reached only when the empire has no interior department.
            failureFlags.Add(ArmyAction.NoCanDoWhileSystemError);
            return false;
        }
        else
        {
            // An army with no resettling unit gets the hidden flag and falls through to the final
            // return false.
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
        }

        return false;
    }
}
