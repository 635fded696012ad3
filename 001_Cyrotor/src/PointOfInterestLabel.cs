/*
 * Label over a point of interest that owns a PillageSubLabel and passes its binding on to it.
 * RefreshContent shows and refreshes the sub-label only while the point of interest is being
 * pillaged or is pillaged. The mouse callbacks add a cursor key on enter and remove it on leave.
 */
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Content;
using UnityEngine;
    public class PointOfInterestLabel : MonoBehaviour
    {
        public PointOfInterest PointOfInterest { get; private set; }

        public AgeTransform AgeTransform;

        public PillageSubLabel PillageSubLabel;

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

        public float LeftOffset
        {
            get
            {
                return this.Width * 0.5f;
            }
        }

        public void Bind(PointOfInterest pointOfInterest, IGuiService guiService)
        {
            // Rebinding to a different point of interest first unbinds this label and its
            // sub-label; rebinding to the same one keeps the sub-label's cached army.
            if (this.PointOfInterest != null && this.PointOfInterest != pointOfInterest)
            {
                this.Unbind();
            }
            this.PointOfInterest = pointOfInterest;
            this.PillageSubLabel.Bind(this.PointOfInterest, guiService);
        }

        public void Unbind()
        {
            // The sub-label is cleared first, so neither label keeps the old point of interest.
            this.PillageSubLabel.Unbind();
            this.PointOfInterest = null;
        }

        public void RefreshContent()
        {
            if (this.PointOfInterest == null)
            {
                return;
            }

            bool isPillaging = this.PointOfInterest.ArmyPillaging.IsValid;
            bool isPillaged = this.PointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor);

            // These are the two states the sub-label can show; with neither, it would have nothing
            // to display.
            if (isPillaged || isPillaging)
            {
                this.PillageSubLabel.AgeTransform.Visible = true;
                this.PillageSubLabel.RefreshContent();
            }
            else
            {
                // A hidden sub-label is not refreshed, so it keeps its last state until the next
                // pillage.
                this.PillageSubLabel.AgeTransform.Visible = false;
            }            
        }

        private void OnMouseEnterCB()
        {
            IMouseCursorService service = Services.GetService<IMouseCursorService>();
            Cyrotor.Diagnostics.Assert(service != null);
            // The key is the full runtime type name, so each subclass uses its own key, and
            // leaving removes the same key that entering added.
            service.AddKey(base.GetType().ToString());
        }

        private void OnMouseLeaveCB()
        {
            IMouseCursorService service = Services.GetService<IMouseCursorService>();
            Cyrotor.Diagnostics.Assert(service != null);
            service.RemoveKey(base.GetType().ToString());
        }
    }
