/*
 * Carries a garrison, its action and the positioned target entity to event handlers; the
 * constructor sets all three, and they cannot be changed from outside.
 */
using System;

public class GarrisonActionEventArgs : EventArgs
{
    public GarrisonActionEventArgs(Garrison garrison, GarrisonAction garrisonAction, IGameEntityWithWorldPosition target)
    {
        Garrison = garrison;
        GarrisonAction = garrisonAction;
        Target = target;
    }

    public Garrison Garrison
    {
        get;
        private set;
    }

    public GarrisonAction GarrisonAction
    {
        get;
        private set;
    }

    public IGameEntityWithWorldPosition Target
    {
        get;
        private set;
    }
}
