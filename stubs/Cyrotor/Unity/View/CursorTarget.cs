// Framework replacement: the cursor targets of Cyrotor.Unity.Framework: a scene component that
// the cursors can highlight and select, which keeps the mouse cursor keys it asks for and its
// tooltip; and Cyrotor.Unity.View's service that keeps them.
namespace Cyrotor.Unity.View
{
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Keeps the cursor targets of the scene, which ones are highlighted and which is selected.
    /// </summary>
    public interface ICursorTargetService : IService
    {
        void Register(CursorTarget cursorTarget);

        void Unregister(CursorTarget cursorTarget);

        /// <summary>
        /// Highlights these targets, in the order that the picking hit them, and no other; the
        /// current cursor hears of the change.
        /// </summary>
        void Highlight(params CursorTarget[] cursorTargets);

        /// <summary>
        /// Selects this target (none when null) and no other; the current cursor hears of the
        /// change.
        /// </summary>
        void Select(CursorTarget cursorTarget);
    }
}

namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Cyrotor.Unity.View;

    public class CursorTargetEventArgs : EventArgs
    {
        public CursorTargetEventArgs(CursorTarget cursorTarget)
        {
            this.CursorTarget = cursorTarget;
        }

        public CursorTarget CursorTarget { get; private set; }
    }

    /// <summary>
    /// Something in the scene that the cursors can highlight and select. It registers with the
    /// cursor target service when it starts.
    /// </summary>
    public class CursorTarget : Behaviour
    {
        private readonly List<StaticString> mouseKeys = new List<StaticString>();

        public event EventHandler<CursorTargetEventArgs> HighlightChanged;

        public bool Highlighted { get; private set; }

        public bool Selected { get; private set; }

        /// <summary>
        /// Gets the keys that choose the mouse cursor while the target is hovered.
        /// </summary>
        public ReadOnlyCollection<StaticString> MouseKeys
        {
            get
            {
                return this.mouseKeys.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the tooltip class that <see cref="TooltipClass"/> gives unless overridden.
        /// </summary>
        public StaticString EditableTooltipClass { get; set; }

        public string EditableTooltipContent { get; set; }

        public object EditableTooltipContext { get; set; }

        public virtual StaticString TooltipClass
        {
            get
            {
                return this.EditableTooltipClass;
            }
        }

        public virtual string TooltipContent
        {
            get
            {
                return this.EditableTooltipContent;
            }
        }

        public virtual object TooltipContext
        {
            get
            {
                return this.EditableTooltipContext;
            }
        }

        public void AddMouseKey(StaticString key)
        {
            if (!this.mouseKeys.Contains(key))
            {
                this.mouseKeys.Add(key);
            }
        }

        public void RemoveMouseKeyAdded()
        {
            this.mouseKeys.Clear();
        }

        /// <summary>
        /// Gets whether a click may select the target.
        /// </summary>
        public virtual bool ValidateSelection()
        {
            return true;
        }

        internal void SetHighlighted(bool highlighted)
        {
            bool previouslyHighlighted = this.Highlighted;
            this.Highlighted = highlighted;
            this.OnHighlightChanged(previouslyHighlighted, highlighted);
        }

        internal void SetSelected(bool selected)
        {
            bool previouslySelected = this.Selected;
            this.Selected = selected;
            this.OnSelectionChanged(previouslySelected, selected);
        }

        protected override IEnumerator Start()
        {
            yield return base.Start();
            ICursorTargetService cursorTargetService = Services.GetService<ICursorTargetService>();
            if (cursorTargetService != null)
            {
                cursorTargetService.Register(this);
            }
        }

        protected override void OnDestroy()
        {
            ICursorTargetService cursorTargetService = Services.GetService<ICursorTargetService>();
            if (cursorTargetService != null)
            {
                cursorTargetService.Unregister(this);
            }

            base.OnDestroy();
        }

        protected virtual void OnHighlightChanged(bool previouslyHighlighted, bool highlighted)
        {
            if (this.HighlightChanged != null)
            {
                this.HighlightChanged(this, new CursorTargetEventArgs(this));
            }
        }

        protected virtual void OnSelectionChanged(bool previouslySelected, bool selected)
        {
        }
    }
}
