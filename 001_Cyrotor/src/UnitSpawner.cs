/*
 * Lets the user switch the cursor to a unit-spawn cursor while Left Shift or AltGr is held,
 * toggles the world view between its 3D and 2D techniques on Tab, and shows the current cursor
 * type on screen.
 */
using System.Collections;

using UnityEngine;

using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;

public class UnitSpawner : Behaviour
{
    private ICursorService cursorService = null;

	protected override IEnumerator Start()
	{
        // The base Start coroutine finishes before the cursor service is looked up.
        yield return this.StartCoroutine(base.Start());

        // The service may not be registered yet, so it is requested once per frame until one is
        // returned.
        while (this.cursorService == null)
		{
            this.cursorService = Services.GetService<ICursorService>();
			yield return null;
		}
	}

    protected virtual void Update()
    {
        // Update runs every frame from the start, so input is ignored until the service is found.
        if (this.cursorService == null)
        {
            return;
        }

        Cyrotor.Unity.View.Cursor cursor = this.cursorService.CurrentCursor;
        // Shift and AltGr act the same: pressing either switches to the spawn cursor unless it is
        // already active, and releasing either switches back to the world cursor only if the spawn
        // cursor is current.
        if (Input.GetKeyDown(KeyCode.LeftShift) && (cursor == null || !(cursor is UnitSpawnCursor)))
        {
            this.cursorService.ChangeCursor(typeof(UnitSpawnCursor));
        }
        else if (Input.GetKeyUp(KeyCode.LeftShift) && cursor != null && cursor is UnitSpawnCursor)
        {
            this.cursorService.ChangeCursor(typeof(WorldCursor));
        }

        if (Input.GetKeyDown(KeyCode.AltGr) && (cursor == null || !(cursor is UnitSpawnCursor)))
        {
            this.cursorService.ChangeCursor(typeof(UnitSpawnCursor));
        }
        else if (Input.GetKeyUp(KeyCode.AltGr) && cursor != null && cursor is UnitSpawnCursor)
        {
            this.cursorService.ChangeCursor(typeof(WorldCursor));
        }

        // The switch happens when Tab is released, and only when the current view is a WorldView.
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            IViewService viewService = Services.GetService<IViewService>();
            Cyrotor.Diagnostics.Assert(viewService != null);

            WorldView worldView = viewService.CurrentView as WorldView;
            if (worldView != null)
            {
                // Any technique name other than "3D" switches to "3D", so Tab toggles between the
                // two.
                if (worldView.CurrentWorldViewTechniqueName == "3D")
                {
                    worldView.ReloadWorldViewTechnique("2D");
                }
                else
                {
                    worldView.ReloadWorldViewTechnique("3D");
                }
            }
        }
    }

    private void OnGUI()
    {
        if (cursorService != null && cursorService.CurrentCursor != null)
        {
            // The label shows the full type name of the active cursor at the top-left corner.
            GUI.Label(new Rect(10, 10, 200, 100), "Current Cursor : " + cursorService.CurrentCursor.GetType());
        }
    }

}
