/*
 * World cursor base for garrison actions. Activation is split into overridable activate and
 * deactivate steps, and the garrison is taken from the parameters. The cursor backs out if the
 * garrison is missing, is not world-positionable, or enters an encounter.
 */
using System;
using System.Linq;
using Cyrotor.Unity.Framework;

public class GarrisonActionWorldCursor : WorldCursor
{
    public GarrisonActionWorldCursor()
    {
    }

    public Garrison Garrison { get; set; }

    public GarrisonAction GarrisonAction { get; set; }

    protected override void OnCursorActivate(bool activate, params object[] parameters)
    {
        // The base receives an empty parameter array; the real parameters go only to the
        // overridable activate step.
        base.OnCursorActivate(activate, new object[0]);
        if (activate)
        {
            this.OnCursorActivate(parameters);
        }
        else
        {
            this.OnCursorDeactivate();
        }
    }

    protected virtual void OnCursorActivate(params object[] parameters)
    {
        if (parameters != null)
        {
            // Takes the first parameter that is a Garrison or a subclass of it.
            this.Garrison = (parameters.FirstOrDefault(iterator => 
                (iterator != null) && ((iterator.GetType() == typeof(Garrison)) || iterator.GetType().IsSubclassOf(typeof(Garrison))))) as Garrison;
        }
        if (this.Garrison == null)
        {
            this.Back();
        }
        else
        {
            if (!(this.Garrison is IWorldPositionable))
            {
                this.Back();
                return;
            }
            // Subscribed so that an encounter starting on the garrison closes the cursor;
            // OnCursorDeactivate unsubscribes.
            this.Garrison.EncounterChange += this.Garrison_EncounterChange;
        }
    }

    protected virtual void OnCursorDeactivate()
    {
        if (this.Garrison != null)
        {
            this.Garrison.EncounterChange -= this.Garrison_EncounterChange;
        }
        this.Garrison = null;
        this.GarrisonAction = null;
    }

    private void Garrison_EncounterChange(object sender, EventArgs args)
    {
        if (this.Garrison.IsInEncounter)
        {
            this.Back();
        }
    }
}
