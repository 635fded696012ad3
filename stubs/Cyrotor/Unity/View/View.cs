// Framework replacement: Cyrotor.Unity.View's views and view service: the scene shows one view at
// a time; a posted change leaves the current view and enters the next, made on first use.
namespace Cyrotor.Unity.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    using Behaviour = Cyrotor.Unity.Framework.Behaviour;

    /// <summary>
    /// Shows the views, one at a time.
    /// </summary>
    public interface IViewService : IService
    {
        View CurrentView { get; }

        /// <summary>
        /// Gets the view of that type (or derived from it) that the scene holds, or null.
        /// </summary>
        View FindByType(Type viewType);

        /// <summary>
        /// Asks for the view of that type; the change takes place on the service's next frames.
        /// </summary>
        void PostViewChange(Type viewType);

        /// <summary>
        /// Has the current view centre on a target and, if asked, select it.
        /// </summary>
        void SelectAndCenter(object target, bool select = false);
    }

    /// <summary>
    /// Moves a view's camera.
    /// </summary>
    public interface ICameraController
    {
        Camera Camera { get; }
    }

    /// <summary>
    /// A way of showing the scene; its game object is active while it is the current view.
    /// </summary>
    public abstract class View : Behaviour
    {
        public ICameraController CameraController { get; protected set; }

        /// <summary>
        /// Runs when the view becomes the current one.
        /// </summary>
        protected internal virtual IEnumerator OnViewEnter()
        {
            yield break;
        }

        /// <summary>
        /// Runs when another view takes its place.
        /// </summary>
        protected internal virtual IEnumerator OnViewLeave()
        {
            yield break;
        }

        /// <summary>
        /// Centres the view on a target and, if asked, selects it; a view that shows no such
        /// target does nothing.
        /// </summary>
        public virtual void SelectAndCenter(object target, bool select)
        {
        }
    }

    /// <summary>
    /// The view manager of the scene: the view service. A view that the scene does not hold is
    /// made on a child game object of the manager.
    /// </summary>
    public class ViewManager : Manager, IViewService
    {
        private readonly List<View> views = new List<View>();

        private readonly Queue<Type> postedViewTypes = new Queue<Type>();

        private bool changing;

        public View CurrentView { get; private set; }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            this.views.AddRange(UnityEngine.Object.FindObjectsOfType<View>());
            Services.AddService<IViewService>(this);
        }

        public View FindByType(Type viewType)
        {
            this.views.RemoveAll(view => view == null);
            return this.views.FirstOrDefault(view => viewType.IsInstanceOfType(view));
        }

        public void PostViewChange(Type viewType)
        {
            if (viewType == null || !typeof(View).IsAssignableFrom(viewType) || viewType.IsAbstract)
            {
                throw new ArgumentException("The type is not a view that can be made.", "viewType");
            }

            this.postedViewTypes.Enqueue(viewType);
        }

        public void SelectAndCenter(object target, bool select = false)
        {
            if (this.CurrentView != null)
            {
                this.CurrentView.SelectAndCenter(target, select);
            }
        }

        protected virtual void Update()
        {
            if (!this.changing && this.postedViewTypes.Count > 0)
            {
                this.changing = true;
                this.StartCoroutine(this.ChangeView(this.postedViewTypes.Dequeue()));
            }
        }

        private IEnumerator ChangeView(Type viewType)
        {
            View view = this.FindByType(viewType);
            if (view == null)
            {
                GameObject viewObject = new GameObject(viewType.Name);
                viewObject.transform.SetParent(this.transform, false);
                viewObject.SetActive(false);
                view = (View)viewObject.AddComponent(viewType);
                this.views.Add(view);
            }

            if (view != this.CurrentView)
            {
                View previousView = this.CurrentView;
                if (previousView != null)
                {
                    yield return previousView.OnViewLeave();
                    previousView.gameObject.SetActive(false);
                }

                this.CurrentView = view;
                view.gameObject.SetActive(true);
                Diagnostics.Log("[View] {0} is the current view.", viewType.Name);
                yield return view.OnViewEnter();
            }

            this.changing = false;
        }
    }
}
