/*
 * Declares a navy garrison contract: a read-only commander set through AssignCommander, a settable
 * unit ratio limit, the wrapped garrison, and role and size getters beside UpdateRole and
 * UpdateState.
 */
using Cyrotor.Unity.Framework;

public interface INavyGarrison
{
	BaseNavyCommander Commander { get; }

	ArmyRatioLimit UnitRatioLimit
	{
		get;
		set;
	}

	IGarrisonWithPosition Garrison
	{
		get;
	}

	BaseNavyArmy.ArmyRole Role
    {
        get;
    }

    BaseNavyArmy.ArmyState ArmySize
    {
        get;
    }

    void UpdateState();

    void UpdateRole();

	void AssignCommander(BaseNavyCommander commander);
}
