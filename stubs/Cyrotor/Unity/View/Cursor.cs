// Framework replacement: Cyrotor.Unity.View's cursors and cursor service: one cursor is active at
// a time; the service activates and deactivates them, hands them the highlighted cursor targets
// when a mouse button is pressed, and selects the target a left click picks.
namespace Cyrotor.Unity.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// The mouse buttons, with the engine's numbers.
    /// </summary>
    public enum MouseButton
    {
        Left = 0,
        Right = 1,
        Middle = 2,
    }

    /// <summary>
    /// Activates the cursors.
    /// </summary>
    public interface ICursorService : IService
    {
        Cursor CurrentCursor { get; }

        /// <summary>
        /// Keeps the current cursor, so that the next cursor going back returns to it.
        /// </summary>
        void Backup();

        /// <summary>
        /// Deactivates the current cursor and activates the cursor of that type with the
        /// parameters.
        /// </summary>
        void ChangeCursor(Type cursorType, params object[] parameters);

        /// <summary>
        /// Drops the kept cursor and changes to the cursor of that type, which has none to go
        /// back to.
        /// </summary>
        void ChangeCursorBack(Type cursorType, params object[] parameters);
    }

    /// <summary>
    /// What the mouse does while it is active. A cursor of a type is made once and reused.
    /// </summary>
    public abstract class Cursor
    {
        protected Cursor()
        {
            this.AllowSelection = true;
        }

        /// <summary>
        /// Gets whether a left click selects the cursor target it picks.
        /// </summary>
        public bool AllowSelection { get; protected set; }

        internal CursorManager CursorManager { get; set; }

        /// <summary>
        /// Cancels the cursor: it goes back. Returns whether the cancel was taken.
        /// </summary>
        public virtual bool HandleCancelRequest()
        {
            return this.Back();
        }

        /// <summary>
        /// Returns to the kept cursor, or else to the cursors that were active before this one, the
        /// last first.
        /// </summary>
        protected bool Back()
        {
            return this.CursorManager != null && this.CursorManager.Back(this);
        }

        protected internal virtual void OnCursorActivate(bool activate, params object[] parameters)
        {
        }

        protected internal virtual void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
        {
        }

        protected internal virtual void OnHighlightChanged(CursorTarget[] cursorTargets, List<CursorTarget> highlightedCursorTargets)
        {
        }

        protected internal virtual void OnSelectionChanged(CursorTarget[] cursorTargets, List<CursorTarget> selectedCursorTargets)
        {
        }
    }

    /// <summary>
    /// The cursor manager of the scene: the cursor service and the cursor target service.
    /// </summary>
    public class CursorManager : Manager, ICursorService, ICursorTargetService
    {
        private readonly Dictionary<Type, Cursor> cursors = new Dictionary<Type, Cursor>();

        private readonly List<CursorTarget> cursorTargets = new List<CursorTarget>();

        private Cursor backup;

        private object[] backupParameters;

        /// <summary>
        /// The cursors that were active before the current one, the last on top, with their
        /// parameters: going back returns to them in turn.
        /// </summary>
        private readonly Stack<KeyValuePair<Cursor, object[]>> history = new Stack<KeyValuePair<Cursor, object[]>>();

        private object[] currentParameters;

        public Cursor CurrentCursor { get; private set; }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<ICursorService>(this);
            Services.AddService<ICursorTargetService>(this);
        }

        public void Backup()
        {
            this.backup = this.CurrentCursor;
            this.backupParameters = this.currentParameters;
        }

        public void ChangeCursor(Type cursorType, params object[] parameters)
        {
            Cursor cursor = null;
            if (cursorType != null && !this.cursors.TryGetValue(cursorType, out cursor))
            {
                cursor = (Cursor)Activator.CreateInstance(cursorType);
                cursor.CursorManager = this;
                this.cursors.Add(cursorType, cursor);
            }

            this.Activate(cursor, parameters);
        }

        public void ChangeCursorBack(Type cursorType, params object[] parameters)
        {
            this.backup = null;
            this.backupParameters = null;
            this.ChangeCursor(cursorType, parameters);
            this.history.Clear();
        }

        public void Register(CursorTarget cursorTarget)
        {
            if (!this.cursorTargets.Contains(cursorTarget))
            {
                this.cursorTargets.Add(cursorTarget);
            }
        }

        public void Unregister(CursorTarget cursorTarget)
        {
            this.cursorTargets.Remove(cursorTarget);
        }

        public void Highlight(params CursorTarget[] cursorTargets)
        {
            // The highlighted targets come first, in the order that the picking hit them.
            this.cursorTargets.RemoveAll(item => cursorTargets.Contains(item));
            this.cursorTargets.InsertRange(0, cursorTargets);

            List<CursorTarget> changed = this.cursorTargets.Where(item => item.Highlighted != cursorTargets.Contains(item)).ToList();
            foreach (CursorTarget cursorTarget in changed)
            {
                cursorTarget.SetHighlighted(!cursorTarget.Highlighted);
            }

            if (changed.Count > 0 && this.CurrentCursor != null)
            {
                this.CurrentCursor.OnHighlightChanged(changed.ToArray(), this.cursorTargets.Where(item => item.Highlighted).ToList());
            }
        }

        public void Select(CursorTarget cursorTarget)
        {
            if (cursorTarget != null)
            {
                this.Register(cursorTarget);
            }

            List<CursorTarget> changed = this.cursorTargets.Where(item => item.Selected != (item == cursorTarget)).ToList();
            foreach (CursorTarget item in changed.OrderBy(item => item.Selected ? 0 : 1))
            {
                item.SetSelected(!item.Selected);
            }

            if (changed.Count > 0 && this.CurrentCursor != null)
            {
                this.CurrentCursor.OnSelectionChanged(changed.ToArray(), this.cursorTargets.Where(item => item.Selected).ToList());
            }
        }

        internal bool Back(Cursor cursor)
        {
            if (cursor != this.CurrentCursor)
            {
                return false;
            }

            Cursor target = this.backup;
            object[] parameters = this.backupParameters;
            while (target == null || target == cursor)
            {
                if (this.history.Count == 0)
                {
                    return false;
                }

                KeyValuePair<Cursor, object[]> previous = this.history.Pop();
                target = previous.Key;
                parameters = previous.Value;
            }

            this.backup = null;
            this.backupParameters = null;
            this.Activate(target, parameters, false);
            return true;
        }

        /// <summary>
        /// A pressed mouse button hands the current cursor the highlighted targets, in the order that the picking hit them; a left click then selects the first of them that accepts it, or none.
        /// </summary>
        protected virtual void Update()
        {
            Cursor cursor = this.CurrentCursor;
            if (cursor == null)
            {
                return;
            }

            this.cursorTargets.RemoveAll(item => item == null);
            foreach (MouseButton mouseButton in Enum.GetValues(typeof(MouseButton)))
            {
                if (!Input.GetMouseButtonDown((int)mouseButton))
                {
                    continue;
                }

                CursorTarget[] targets = this.cursorTargets.Where(item => item.Highlighted).ToArray();
                cursor.OnCursorClick(mouseButton, targets);
                if (mouseButton == MouseButton.Left && cursor.AllowSelection && cursor == this.CurrentCursor)
                {
                    this.Select(targets.FirstOrDefault(item => item.ValidateSelection()));
                }
            }
        }

        private void Activate(Cursor cursor, object[] parameters, bool remember = true)
        {
            Cursor current = this.CurrentCursor;
            if (current != null)
            {
                this.CurrentCursor = null;
                current.OnCursorActivate(false);
                if (current != cursor && remember)
                {
                    this.history.Push(new KeyValuePair<Cursor, object[]>(current, this.currentParameters));
                }
            }

            this.CurrentCursor = cursor;
            this.currentParameters = parameters;
            if (cursor != null)
            {
                cursor.OnCursorActivate(true, parameters);
            }
        }
    }
}
