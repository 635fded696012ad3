/*
 * Shows an icon that follows the mouse cursor while an object is dragged. OnShow takes the dragged
 * object as its single parameter and finds a GUI element for it, either directly from an
 * IGuiEntity or by looking up an IDatatableElement's name. It then applies that element's small
 * icon texture and starts UpdateLoop, which re-centres the panel on the cursor each frame until
 * OnHide clears doUpdate. Sucess is reset to false on show, hide and destroy, and only outside
 * code sets it.
 */
using System.Collections;
using Cyrotor;
using UnityEngine;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

public class ImageDragPanel : GuiPanel
{
	/// <summary>
	/// Set true when UpdateLoop starts; OnHide clears it so the loop exits at its next check.
	/// </summary>
	private bool doUpdate;

	public AgePrimitiveImage Image;

	public object DraggedObject
	{
		get;
		private set;
	}

	public bool Sucess
	{
		get;
		set;
	}

	protected virtual void OnDestroy()
	{
		DraggedObject = null;
		Sucess = false;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		DraggedObject = null;
		doUpdate = false;
		Sucess = false;
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		Sucess = false;
		// With any other parameter count, DraggedObject keeps its previous value and the panel
		// does not follow the cursor.
		if (parameters.Length == 1)
		{
			DraggedObject = parameters[0];
			GuiElement guiElement = null;
			if (DraggedObject is IGuiEntity)
			{
				guiElement = (DraggedObject as IGuiEntity).Gui;
			}
			else if (DraggedObject is IDatatableElement)
			{
				IDatatableElement datatableElement = DraggedObject as IDatatableElement;
				var helper = Services.GetService<IGuiService>().GuiPanelHelper;
				Diagnostics.Assert(helper != null, "Unable to access GuiPanelHelper");
				if (helper.TryGetGuiElement(datatableElement.Name, out guiElement))
				{
				}
			}
			if (guiElement != null)
			{
				Texture2D texture;
				if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture))
				{
					this.Image.Image = texture;
				}
				UnityCoroutine.StartCoroutine(this, this.UpdateLoop(), null);
			}
		}
		yield break;
	}

	private IEnumerator UpdateLoop()
	{
		this.doUpdate = true;
		while (this.doUpdate)
		{
			// Yields before moving, so the first repositioning happens on the frame after the loop
			// starts.
			yield return null;
			// Subtracting half the width and height puts the panel's centre, not its corner, on
			// the cursor.
			this.AgeTransform.X = AgeManager.Instance.Cursor.x - 0.5f * this.AgeTransform.Width;
			this.AgeTransform.Y = AgeManager.Instance.Cursor.y - 0.5f * this.AgeTransform.Height;
		}
		yield break;
	}
}
