/*
 * Generic base panel that shows labels for one world-view layer type T, as seen by the active
 * player's empire. On game load it binds to that empire, finds the world view, subscribes to its
 * technique-change event and replays the current technique as a Loaded change, which picks up the
 * layer, the culling service and the entity factory service. Each technique change first drops the
 * previous layer and culling subscriptions, then takes new ones from the new technique. The
 * layer's fade-in shows the panel and its fade-out hides it, while culling updates ask the
 * subclass to refresh labels only while the panel is visible. Unloading the game releases the
 * technique, unsubscribes, destroys every label instance and unbinds.
 */
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.View;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Game;
using System.Collections;
using UnityEngine;
using Cyrotor.Unity.Message;
public abstract class LabelLayerPanel<T> : GuiPlayerControllerPanel where T : Layer
{
    public Transform LabelPrefab;

    public AgeTransform LabelsTable;

    protected ICameraController cameraController;

    /// <summary>
    /// Delegate over the abstract per-item refresh, taking a table item, the entity it shows and
    /// its index; it is created in OnLoad, so it is null before loading finishes.
    /// </summary>
    protected AgeTransform.RefreshTableItem<IWorldEntityWithCulling> refreshWorldEntityBinding;

    [Cyrotor.Unity.Framework.Ancillary]
    protected IWorldEntityCullingService WorldEntityCullingService { get; set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IWorldPositionningService WorldPositionningService { get; set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IWorldEntityFactoryService WorldEntityFactoryService { get; set; }

    [Cyrotor.Unity.Framework.Ancillary]
    protected IVisibilityService VisibilityService { get; set; }
    public T LabelLayer { get; protected set; }

    protected WorldViewTechnique WorldViewTechnique { get; set; }

    /// <summary>
    /// Grows by one each fixed step and is reset to zero in OnShow, so it counts fixed steps since
    /// the panel was last shown.
    /// </summary>
    protected int Counter { get; set; }

    protected abstract void RefreshWorldEntityBinding(AgeTransform tableitem, IWorldEntityWithCulling worldEntity, int index);

    protected abstract void RefreshLayerLabel();

    /// <summary>
    /// A start index of zero means every label is unbound and hidden; a higher index leaves the
    /// labels before it alone.
    /// </summary>
    protected abstract void UnbindAndHideLabels(int startIndex = 0);

    public override void Unbind()
    {
        // Labels are cleared before the base unbind so none keeps its bound entity afterwards.
        this.UnbindAndHideLabels(0);
        base.Unbind();
    }

    protected virtual void FixedUpdate()
    {
        this.Counter += 1;
    }

    protected override IEnumerator OnLoad()
    {
        yield return base.OnLoad();
        // Built after the base load so the panel is ready before the delegate is handed out.
        this.refreshWorldEntityBinding = new AgeTransform.RefreshTableItem<IWorldEntityWithCulling>(this.RefreshWorldEntityBinding);
        yield break;
    }

    protected override IEnumerator OnLoadGame()
    {
        yield return base.OnLoadGame();
        // The labels are those the active player's empire sees.
        this.Bind(base.PlayerController.Empire as Empire);
        IViewService viewService = Cyrotor.Unity.Framework.Services.GetService<IViewService>();
        Diagnostics.Assert(viewService != null);
        WorldView worldView = viewService.FindByType(typeof(WorldView)) as WorldView;
        // Without a world view the method stops here, so no technique subscription is made and the
        // positioning and visibility services stay unset.
        if (worldView == null)
        {
            Diagnostics.LogError("The current view is not the world view. View type = '{0}'.", new object[]
            {
                viewService.CurrentView.GetType()
            });
            yield break;
        }
        worldView.WorldViewTechniqueChange += this.WorldView_WorldViewTechniqueChanged;
        // Subscribing only reports later changes, so an already active technique is replayed by
        // hand as a Loaded change.
        if (worldView.CurrentWorldViewTechnique != null)
        {
            this.WorldView_WorldViewTechniqueChanged(this, new WorldViewTechniqueChangeEventArgs(WorldViewTechniqueChangeAction.Loaded, worldView.CurrentWorldViewTechnique));
        }
        this.WorldPositionningService = ((Cyrotor.Unity.Framework.IServiceProvider)base.Game.Services).GetService<IWorldPositionningService>();
        this.VisibilityService = ((Cyrotor.Unity.Framework.IServiceProvider)base.Game.Services).GetService<IVisibilityService>();
        yield break;
    }

    protected override IEnumerator OnShow(params object[] parameters)
    {
        yield return base.OnShow(parameters);
        this.Counter = 0;
        yield break;
    }

    protected override void OnUnloadGame(IGame game)
    {
        this.cameraController = null;
        this.WorldPositionningService = null;
        this.VisibilityService = null;
        // A Released change with no technique makes the handler only tear down: it unsubscribes
        // the layer and culling events, clears the technique and returns.
        this.WorldView_WorldViewTechniqueChanged(this, new WorldViewTechniqueChangeEventArgs(WorldViewTechniqueChangeAction.Released, null));
        IViewService viewService = Cyrotor.Unity.Framework.Services.GetService<IViewService>();
        Diagnostics.Assert(viewService != null);
        WorldView worldView = viewService.FindByType(typeof(WorldView)) as WorldView;
        // The world view may already be gone during unload, so unsubscribing is skipped then.
        if (worldView != null)
        {
            worldView.WorldViewTechniqueChange -= this.WorldView_WorldViewTechniqueChanged;
        }
        // Label instances under the table are destroyed before Unbind hides and unbinds the
        // labels.
        this.LabelsTable.DestroyAllChildren();
        this.Unbind();
        base.OnUnloadGame(game);
    }

    protected virtual void WorldView_WorldViewTechniqueChanged(object sender, WorldViewTechniqueChangeEventArgs e)
    {
        // Old subscriptions are removed before new ones are added, so repeated technique changes
        // never leave a handler attached twice.
        if (this.LabelLayer != null)
        {
            this.LabelLayer.FadeInBegin -= this.Layer_FadeInBegin;
            this.LabelLayer.FadeOutComplete -= this.Layer_FadeOutComplete;
            this.LabelLayer = (T)((object)null);
        }

        if (this.WorldEntityCullingService != null)
        {
            this.WorldEntityCullingService.WorldEntityCullingUpdate -= this.WorldEntityCullingService_WorldEntityCullingUpdate;
            this.WorldEntityCullingService = null;
        }
        this.WorldViewTechnique = null;
        // A null technique, or a Releasing or Released action, leaves the panel detached with no
        // layer, culling service or technique.
        if (e.WorldViewTechnique == null || e.Action == WorldViewTechniqueChangeAction.Releasing || e.Action == WorldViewTechniqueChangeAction.Released)
        {
            return;
        }
        this.WorldViewTechnique = e.WorldViewTechnique;
        this.cameraController = this.WorldViewTechnique.WorldView.CameraController;
        ILayerService service = this.WorldViewTechnique.GetService<ILayerService>();
        Diagnostics.Assert(service != null);
        // The layer is null when the layer service has none of type T; then no fade events are
        // hooked and the layer never shows or hides the panel.
        this.LabelLayer = (service.GetLayer<T>() as T);
        if (this.LabelLayer != null)
        {
            this.LabelLayer.FadeInBegin += this.Layer_FadeInBegin;
            this.LabelLayer.FadeOutComplete += this.Layer_FadeOutComplete;
        }
        this.WorldEntityCullingService = this.WorldViewTechnique.GetService<IWorldEntityCullingService>();
        if (this.WorldEntityCullingService != null)
        {
            this.WorldEntityCullingService.WorldEntityCullingUpdate += this.WorldEntityCullingService_WorldEntityCullingUpdate;
        }
        this.WorldEntityFactoryService = this.WorldViewTechnique.GetService<IWorldEntityFactoryService>();
        // A hidden panel is not refreshed here.
        if (base.IsVisible)
        {
            this.RefreshContent();
        }
    }

    protected virtual void WorldEntityCullingService_WorldEntityCullingUpdate(object sender, WorldEntityCullingUpdateEventArgs e)
    {
        if (base.IsVisible)
        {
            this.RefreshLayerLabel();
        }
    }

    private void Layer_FadeInBegin(object sender, System.EventArgs e)
    {
        // The layer starting to fade in shows the panel with no parameters, which resets Counter
        // through OnShow.
        this.Show(new object[0]);
    }

    private void Layer_FadeOutComplete(object sender, System.EventArgs e)
    {
        // The panel is hidden only once the layer has finished fading out.
        this.Hide(false);
    }
}
