/*
 * Carries the previous and the new hero unit to event handlers; the constructor fixes both.
 */
using System;

public class HeroChangeEventArgs : EventArgs
{
    public HeroChangeEventArgs(Unit lastHero, Unit newHero)
    {
        LastHero = lastHero;
        NewHero = newHero;
    }

    public Unit LastHero
    {
        get;
        private set;
    }

    public Unit NewHero
    {
        get;
        private set;
    }
}
