using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// The army action of a tamed kaiju walking as an army: it settles (goes back to its garrison)
/// on a tile its cursor picks.
/// </summary>
[ArmyActionSettleKaijuWorldPlacementCursorAttribute]
public class ArmyAction_SettleKaiju : ArmyAction
{
	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		KaijuArmy kaijuArmy = army as KaijuArmy;
		if (kaijuArmy == null || kaijuArmy.Kaiju == null || !kaijuArmy.Kaiju.IsTamed())
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (army.IsInEncounter)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The kaiju type definition of the army's kaiju, by its tag: "KaijuTypeN" for the tag
	/// "KaijuN"; "Kaiju1" for an army that is no kaiju's.
	/// </summary>
	public StaticString GetKaijuTypeDefinitionName(Army army)
	{
		KaijuArmy kaijuArmy = army as KaijuArmy;
		if (kaijuArmy != null)
		{
			for (int index = 1; index <= 3; index++)
			{
				if (kaijuArmy.Kaiju.SimulationObject.Tags.Contains("Kaiju" + index))
				{
					return "KaijuType" + index;
				}
			}
		}
		return "Kaiju1";
	}
}
