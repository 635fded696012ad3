/*
 * Puts the view object of a Construction game entity into the world. Ignite runs the base setup
 * and binds the entity. It then parents the transform under the world patch at that position,
 * orients it when the constructible element supplies an orientation, and moves it to its 3D
 * position. Finally it builds meshes and a circular protection area through WorldEntityHelper and
 * starts an appear effect. Release plays the reverse effect and clears that helper content before
 * the base release.
 */
using System.Collections;
using UnityEngine;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Network;

public class WorldConstruction : WorldEntity
{
    #region Attributes

    WorldEntityHelper.WorldEntityHelperContent worldEntityHelperContent;

    #endregion

    #region Properties

    /// <summary>
    /// Set once in Ignite and null until then.
    /// </summary>
    public Construction Construction { get; private set; }

    /// <summary>
    /// Reads and writes pass straight through to Construction, so using this before Ignite
    /// dereferences null.
    /// </summary>
    public override WorldPosition WorldPosition
    {
        get
        {
            return this.Construction.WorldPosition;
        }

        set
        {
            this.Construction.WorldPosition = value;
        }
    }

    protected IGlobalPositionningService GlobalPositionningService { get; private set; }

    #endregion

    #region MonoBehaviour

    public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
    {
        yield return base.Ignite(gameEntity, serviceProvider);

        // A game entity that is not a Construction throws here rather than leaving the view half
        // bound.
        this.Construction = gameEntity as Construction;
        if (this.Construction == null)
        {
            throw new System.InvalidOperationException("The game entity is not a construction.");
        }

        this.GlobalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();

        // The parent is set before the local rotation below, because localRotation is relative to
        // the patch root.
        WorldPatch parent = this.GlobalPositionningService.GetWorldPatch(this.WorldPosition);

        transform.parent = parent.RootedTransform;

        // Orientation is applied only when the element implements the orientation interface and
        // both the game service and its positioning service exist; otherwise the rotation is left
        // as it was.
        if (this.Construction.ConstructibleElement is IDistrictImprovementWithOrientation)
        {
            IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null)
            {
                IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();

                if (worldPositionningService != null)
                {
                    Region region = worldPositionningService.GetRegion(this.WorldPosition);
                    this.WorldOrientation = (this.Construction.ConstructibleElement as IDistrictImprovementWithOrientation).GetOrientation(region, this.WorldPosition, worldPositionningService.World.WorldParameters);
                    transform.localRotation = this.WorldOrientation.ToQuaternion();

                }
            }
        }

        // Position is assigned in world space after reparenting, so it does not depend on the
        // patch root's offset.
        Vector3 targetPosition = this.GlobalPositionningService.Get3DPosition(this.Construction.WorldPosition);
        transform.position = targetPosition;

        this.worldEntityHelperContent = new WorldEntityHelper.WorldEntityHelperContent();

        string instanciateIdName = this.name;
        WorldEntityHelper.CombinesMeshOrInstanciateIFP(instanciateIdName,
                                                       this,
                                                       this.WorldPosition,
                                                       1,
                                                       PrimitiveLayerMask.WorldConstruction,
                                                       PrimitiveLayerMask.WorldConstructionFx,
                                                       this.worldEntityHelperContent);

        WorldEntityHelper.AddCircularProtection(this, this.Construction.WorldPosition, 0.5f, this.worldEntityHelperContent);

        // Uses the content filled just above; Release later plays the same content with 1f and
        // true before clearing it.
        this.worldEntityHelperContent.LaunchAnimationGOTEffectIFN(3f, false, transform.position.y);
    }

    public override void Release()
    {
        // The effect is launched before Clear, while the helper content still holds the objects
        // created in Ignite.
        this.worldEntityHelperContent.LaunchAnimationGOTEffectIFN(1f, true, transform.position.y);
        this.worldEntityHelperContent.Clear();

        base.Release();
    }

    /// <summary>
    /// Lets a WorldConstruction be used where a Construction is expected, yielding whatever Ignite
    /// stored (null before Ignite).
    /// </summary>
    public static implicit operator Construction(WorldConstruction worldConstruction)
    {
        return worldConstruction.Construction;
    }

    #endregion
}
