/*
 * Map label for a terraform device: it passes binding and refreshing on to its DeviceSublabel and
 * reports mouse hover to the cursor service.
 */
using Cyrotor;
using Cyrotor.Graphics.Map;
using Cyrotor.Unity.Gui;
using UnityEngine;
using Cyrotor.Unity.Framework;

public class DeviceLabel : MonoBehaviour
{
   public Vector2 PositionOffset = Vector2.zero;

   public AgeTransform AgeTransform;
   public DeviceSublabel DeviceSublabel;

   public TerraformDevice Device { get; private set; }
   public float Height
   {
      get
      {
         return this.AgeTransform.Height;
      }
   }
   public float Width
   {
      get
      {
         return this.AgeTransform.Width;
      }
   }

   public void Bind(TerraformDevice device, IGuiService guiService)
   {
      // Switching to a different device unbinds the old one first, while binding the same device
      // again only rebinds the sublabel.
      if (this.Device != null && this.Device != device)
      {
         this.Unbind();
      }

      this.Device = device;
      this.DeviceSublabel.Bind(this.Device, guiService);
   }

   public void Unbind()
   {
      this.DeviceSublabel.Unbind();
      this.Device = null;
   }

   public void RefreshContent()
   {
      // An unbound label is left unchanged, and a bound one refreshes its sublabel and forces it
      // visible.
      if (this.Device == null)
      {
         return;
      }
      this.DeviceSublabel.RefreshContent();
      this.DeviceSublabel.AgeTransform.Visible = true;
   }

   private void OnMouseEnterCB()
   {
      IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
      Diagnostics.Assert(mouseCursorService != null);
      // The runtime type name is the key, so enter and leave add and remove the same entry.
      mouseCursorService.AddKey(base.GetType().ToString());
   }

   private void OnMouseLeaveCB()
   {
      IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
      Diagnostics.Assert(mouseCursorService != null);
      mouseCursorService.RemoveKey(base.GetType().ToString());
   }
}
