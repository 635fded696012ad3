/*
 * Drives the 3D model of a kaiju garrison on the world map. Ignite checks that the entity is a
 * KaijuGarrison, resolves services, instantiates the kaiju prefab under this transform plus a
 * separate proxy pivot object, then places, rotates, tints and draws the region outline. Events
 * from the event service are dispatched by exact type through a dictionary: status events redraw
 * the outline and materials, while a relocation moves the proxy pivot at once and runs a bury,
 * wait, move, unearth coroutine for the visible model. Culling follows the proxy pivot when it
 * exists, and Release undoes the subscriptions and destroys both created objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation.Advanced;
using UnityEngine;

public class WorldKaiju : WorldEntity, IWorldEntityWithCulling, IWorldEntityWithInterfaceConstraintCulling
{
	/// <summary>
	/// Signature of the entries in eventHandlers; each receives the raised event exactly as the
	/// event service delivered it.
	/// </summary>
	private delegate void EventHandler(Cyrotor.Unity.Event.Event raisedEvent);

	/// <summary>
	/// Shader property names that UpdateMaterial resolves to cached IDs on first use.
	/// </summary>
	private static readonly string factionColorShaderPropertyName = "_FactionColor";

	private static readonly string viewSensitivityShaderPropertyName = "_ViewSensitivity";

	/// <summary>
	/// Seconds BorrowCoroutine waits after starting the bury animation before moving the model;
	/// serialized, so a prefab or scene value overrides 4.5.
	/// </summary>
	[SerializeField]
	private float buryTime = 4.5f;

	/// <summary>
	/// Non-null while a relocation is pending, from the start of BorrowCoroutine until it finishes
	/// while enabled, or until OnEnable or the patch culling handler stops it early; it is also the
	/// handle passed to StopCoroutine.
	/// </summary>
	private IEnumerator borrowCoroutine;

	/// <summary>
	/// Maps an exact event type to its handler; built by RegisterEventHandlers and set to null by
	/// UnregisterEventHandlers.
	/// </summary>
	private Dictionary<Type, EventHandler> eventHandlers;

	private IEventService eventService;

	private IGameService gameService;

	private IGlobalPositionningService globalPositionningService;

	private Animator instanceAnimator;

	private GameObject kaijuTypeInstance;

	/// <summary>
	/// Patch this transform is currently parented to; its OnPreDeactivationByCulling event is
	/// subscribed for this patch only.
	/// </summary>
	private WorldPatch parent;

	/// <summary>
	/// Object placed on the kaiju's current tile immediately, independently of the animated model;
	/// it carries the area outline renderer and serves as the culling anchor.
	/// </summary>
	private GameObject proxyPivotInstance;

	private IWorldEntityCullingService worldEntityCullingService;

	private IWorldEntityMappingService worldEntityMappingService;

	private IWorldPositionningService worldPositionningService;

	/// <summary>
	/// -1 means not yet looked up; the ID is then cached statically and shared by all instances.
	/// </summary>
	private static int factionColorShaderPropertyId = -1;

	private static int viewSensitivityShaderPropertyId = -1;

	/// <summary>
	/// Culling uses the proxy pivot once it exists, so visibility follows the kaiju's logical tile
	/// even while the model still stands at its old spot during a bury; before CreateKaijuTypeIFN
	/// runs it falls back to this transform.
	/// </summary>
	Transform IWorldEntityWithCulling.Transform
	{
		get
		{
			return (!(this.proxyPivotInstance != null)) ? base.transform : this.proxyPivotInstance.transform;
		}
	}

	public Vector3 AnchorPosition
	{
		get
		{
			return (!(this.proxyPivotInstance != null)) ? base.transform.position : this.proxyPivotInstance.transform.position;
		}
	}

	public Kaiju Kaiju { get; private set; }

	public bool Visible { get; set; }

	/// <summary>
	/// Read through Kaiju, which is set only between Ignite and Release.
	/// </summary>
	public override WorldPosition WorldPosition
	{
		get
		{
			return this.Kaiju.WorldPosition;
		}
	}

	public override IEnumerator Ignite(IGameEntity gameEntity, Cyrotor.Unity.Framework.IServiceProvider serviceProvider)
	{
		yield return base.Ignite(gameEntity, serviceProvider);
		
		// The base ignition has completed by this point; anything other than a KaijuGarrison
		// aborts with InvalidOperationException.
		if (gameEntity == null || !(gameEntity is KaijuGarrison))
		{
			throw new InvalidOperationException("The game entity is not valid.");
		}
		this.Kaiju = (gameEntity as KaijuGarrison).Kaiju;
		this.eventService = Services.GetService<IEventService>();
		Diagnostics.Assert(this.eventService != null);
		this.eventService.EventRaise += this.EventService_EventRaise;
		this.gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(this.gameService != null);
		this.worldPositionningService = this.gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(this.worldPositionningService != null);
		this.globalPositionningService = serviceProvider.GetService<IGlobalPositionningService>();
		Diagnostics.Assert(this.globalPositionningService != null);
		this.worldEntityCullingService = serviceProvider.GetService<IWorldEntityCullingService>();
		Diagnostics.Assert(this.worldEntityCullingService != null);
		this.worldEntityMappingService = serviceProvider.GetService<IWorldEntityMappingService>();
		Diagnostics.Assert(this.worldEntityMappingService != null);
		// Must run before the placement calls below: Update3DPosition moves the proxy pivot and
		// UpdateMaterial reads the model instance, both created here.
		this.CreateKaijuTypeIFN();
		this.RegisterEventHandlers();
		this.Kaiju.KaijuGarrison.ForcedWorldOrientationChange += this.KaijuGarrison_WorldOrientationChange;
		this.Update3DPosition();
		this.Update3DRotation();
		this.UpdateWorldAreaHexagonRenderer();
		this.UpdateMaterial();

		// Removed again in Release.
		Kaiju.OnPrepareToConvertToArmyDelegate += KaijuGarrison_OnPrepareToConvertToArmy;
	}

	public bool PrepareForCulling()
	{
		return false;
	}

	public override void Release()
	{
		// Teardown order: handler table, kaiju subscriptions, event service, created objects,
		// patch subscription, then the base release; Destroy removes the model and pivot at the
		// end of the frame, not at once.
		this.UnregisterEventHandlers();
		if (this.Kaiju != null)
		{
			if (this.Kaiju.KaijuGarrison != null)
			{
				this.Kaiju.KaijuGarrison.ForcedWorldOrientationChange -= this.KaijuGarrison_WorldOrientationChange;
			}
			Kaiju.OnPrepareToConvertToArmyDelegate -= KaijuGarrison_OnPrepareToConvertToArmy;
			this.Kaiju = null;
		}
		if (this.eventService != null)
		{
			this.eventService.EventRaise -= this.EventService_EventRaise;
			this.eventService = null;
		}
		if (this.globalPositionningService != null)
		{
			this.globalPositionningService = null;
		}
		if (this.worldEntityMappingService != null)
		{
			this.worldEntityMappingService = null;
		}
		if (this.kaijuTypeInstance != null)
		{
			UnityEngine.Object.Destroy(this.kaijuTypeInstance);
			this.kaijuTypeInstance = null;
		}
		if (this.proxyPivotInstance != null)
		{
			UnityEngine.Object.Destroy(this.proxyPivotInstance);
			this.proxyPivotInstance = null;
		}
		if (this.parent != null)
		{
			this.parent.OnPreDeactivationByCulling -= this.ParentWorldPatch_OnPreDeactivationByCulling;
			this.parent = null;
		}
		base.Release();
	}

	public void OnEnable()
	{
		// A pending borrowCoroutine here means a relocation was never finished, so it is stopped
		// and the model is snapped to the current tile and unearthed instead of resuming the wait.
		if (this.borrowCoroutine != null)
		{
			base.StopCoroutine(this.borrowCoroutine);
			this.borrowCoroutine = null;
			this.Update3DPosition();
			this.Update3DRotation();
			this.PlayUnearthAnimation();
		}
	}

	/// <summary>
	/// Chooses the prefab through the mapping service with KaijuMonsterName bound to the body name
	/// of the empire's monster design, instantiates it as a child at the local origin and keeps its
	/// Animator for the bury and unearth clips.
	/// </summary>
	private void CreateKaijuTypeIFN()
	{
		InterpreterContext context = new InterpreterContext(null);
		UnitDesign kaijuMonsterDesign = this.Kaiju.KaijuEmpire.FindMonsterDesign(true);
		context.Register("KaijuMonsterName", kaijuMonsterDesign.UnitBodyDefinition.Name);
		GameObject prefab = this.worldEntityMappingService.GetPrefab(this.Kaiju.KaijuGarrison, "WorldKaijuGarrison", context);
		Diagnostics.Assert(prefab != null);
		this.kaijuTypeInstance = UnityEngine.Object.Instantiate<GameObject>(prefab);
		Diagnostics.Assert(this.kaijuTypeInstance != null);
		this.kaijuTypeInstance.name = this.worldEntityMappingService.LastInstanciedObjectAssetName();
		this.kaijuTypeInstance.transform.parent = base.transform;
		this.kaijuTypeInstance.transform.localPosition = Vector3.zero;
		this.kaijuTypeInstance.transform.localRotation = Quaternion.identity;
		this.instanceAnimator = this.kaijuTypeInstance.GetComponent<Animator>();
		Diagnostics.Assert(this.instanceAnimator != null);


		// Created without a parent; UpdateProxyPivotTransform reparents it to the patch holding
		// the kaiju's tile.
		this.proxyPivotInstance = new GameObject(base.name + "ProxyPivot");
	}

	/// <summary>
	/// Ignores events about other kaiju by comparing GUIDs. The pivot and outline move at once; the
	/// model either goes through BorrowCoroutine or, when inactive or when a coroutine is already
	/// pending, snaps to the new tile immediately.
	/// </summary>
	private void EventHandler_KaijuRelocated(Cyrotor.Unity.Event.Event raisedEvent)
	{
		if (raisedEvent == null || !(raisedEvent is EventKaijuRelocated))
		{
			return;
		}
		if ((raisedEvent as EventKaijuRelocated).Kaiju.GUID != this.Kaiju.GUID)
		{
			return;
		}
		this.UpdateProxyPivotTransform();
		this.UpdateWorldAreaHexagonRenderer();
		// Example: active with nothing pending starts the coroutine; a second relocation during
		// the wait takes the else branch, so the model jumps now and the running coroutine still
		// repositions it when its wait ends.
		if (base.isActiveAndEnabled && this.borrowCoroutine == null)
		{
			this.borrowCoroutine = this.BorrowCoroutine();
			base.StartCoroutine(this.borrowCoroutine);
		}
		else
		{
			this.Update3DPosition();
			this.Update3DRotation();
			if (base.isActiveAndEnabled)
			{
				this.PlayUnearthAnimation();
			}
		}
	}

	/// <summary>
	/// Runs for every lost, return-to-wild or tamed event, whichever kaiju it concerns, since the
	/// event argument is not inspected.
	/// </summary>
	private void EventHandler_KaijuStatusChanged(Cyrotor.Unity.Event.Event raisedEvent)
	{
		this.UpdateWorldAreaHexagonRenderer();
		this.UpdateMaterial();
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		EventHandler eventHandler = null;
		// Lookup uses the exact runtime type, so a subclass of a registered event type finds no
		// handler.
		if (this.eventHandlers.TryGetValue(e.RaisedEvent.GetType(), out eventHandler))
		{
			eventHandler(e.RaisedEvent);
		}
	}

	/// <summary>
	/// Handler for the garrison's forced orientation change; subscribed in Ignite, removed in
	/// Release.
	/// </summary>
	private void KaijuGarrison_WorldOrientationChange(object sender, GarrisonForcedWorldOrientationChangeEventArgs e)
	{
		this.WorldOrientation = e.ForcedWorldOrientation;
		this.Update3DRotation();
	}

	/// <summary>
	/// Spawns a one-off effect as a sibling of this transform at the same local position and
	/// destroys it after 4 seconds; nothing happens if the mapping service returns no prefab.
	/// </summary>
	private void KaijuGarrison_OnPrepareToConvertToArmy()
	{
		GameObject fxGameObject = worldEntityMappingService.GetPrefab(Kaiju, "WorldKaijuSwitchState.ToGarrisonMode.FX", null);
		if(fxGameObject == null)
		{
			return;
		}

		GameObject instance = UnityEngine.Object.Instantiate<GameObject>(fxGameObject);
		if(instance == null)
			return;

		instance.transform.parent = transform.parent;
		instance.transform.localPosition = transform.localPosition;
		UnityEngine.Object.Destroy(instance, 4);
	}

	/// <summary>
	/// Bury, wait buryTime seconds, move and rotate to the kaiju's current tile, then unearth. If
	/// the component is disabled when the wait ends, the field stays set, so OnEnable later plays
	/// the unearth and clears it.
	/// </summary>
	private IEnumerator BorrowCoroutine()
	{
		this.PlayBuryAnimation();
		yield return new WaitForSeconds(this.buryTime);
		this.Update3DPosition();
		this.Update3DRotation();
		if (base.enabled)
		{
			this.PlayUnearthAnimation();
			this.borrowCoroutine = null;
		}
		yield break;
	}

	private void ParentWorldPatch_OnPreDeactivationByCulling(object sender, EventArgs e)
	{
		// Finishes a pending relocation before the patch is deactivated: the model is snapped to
		// the current tile, and when still active and enabled the coroutine is stopped and the
		// unearth played; otherwise the field stays set for OnEnable.
		if (this.borrowCoroutine != null)
		{
			this.Update3DPosition();
			this.Update3DRotation();
			if (base.isActiveAndEnabled)
			{
				base.StopCoroutine(this.borrowCoroutine);
				this.borrowCoroutine = null;
				this.PlayUnearthAnimation();
			}
		}
	}

	/// <summary>
	/// Picks one of two bury clips at random, sets the Bury parameter, and sets _IgnoreFOW to 1 on
	/// the first skinned mesh renderer's material; PlayUnearthAnimation sets it back to 0.
	/// </summary>
	private void PlayBuryAnimation()
	{
		if (this.instanceAnimator != null)
		{
			// Rebind initializes an animator that is not yet initialized before Play is called on
			// it.
			if (!this.instanceAnimator.isInitialized)
			{
				this.instanceAnimator.Rebind();
			}
			// The integer Range excludes its upper bound, so this yields 0 or 1 and each clip
			// plays half the time.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				this.instanceAnimator.Play("Burying_0", this.instanceAnimator.GetLayerIndex("Burying_StateMachine"));
			}
			else
			{
				this.instanceAnimator.Play("Burying_1", this.instanceAnimator.GetLayerIndex("Burying_StateMachine"));
			}
			this.instanceAnimator.SetBool("Bury", true);

			SkinnedMeshRenderer old_skinnedMeshAnimatorComponent = this.kaijuTypeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
			if (old_skinnedMeshAnimatorComponent != null)
			{
				// Accessing material gives this renderer its own material instance, so the change
				// does not reach other users of the shared material.
				old_skinnedMeshAnimatorComponent.material.SetFloat("_IgnoreFOW", 1f);
			}
		}
	}

	/// <summary>
	/// Mirror of PlayBuryAnimation on the Unerth_StateMachine layer, with Bury cleared.
	/// </summary>
	private void PlayUnearthAnimation()
	{
		if (this.instanceAnimator != null)
		{
			if (!this.instanceAnimator.isInitialized)
			{
				this.instanceAnimator.Rebind();
			}
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				this.instanceAnimator.Play("Unearthed_0", this.instanceAnimator.GetLayerIndex("Unerth_StateMachine"));
			}
			else
			{
				this.instanceAnimator.Play("Unearthed_1", this.instanceAnimator.GetLayerIndex("Unerth_StateMachine"));
			}
			this.instanceAnimator.SetBool("Bury", false);

			SkinnedMeshRenderer old_skinnedMeshAnimatorComponent = this.kaijuTypeInstance.GetComponentInChildren<SkinnedMeshRenderer>();
			if (old_skinnedMeshAnimatorComponent != null)
			{
				old_skinnedMeshAnimatorComponent.material.SetFloat("_IgnoreFOW", 0f);
			}
		}
	}

	private void RegisterEventHandlers()
	{
		// A fresh dictionary on each call keeps Add from meeting duplicate keys; three status
		// events share one handler.
		this.eventHandlers = new Dictionary<Type, EventHandler>();
		this.eventHandlers.Add(typeof(EventKaijuLost), new EventHandler(this.EventHandler_KaijuStatusChanged));
		this.eventHandlers.Add(typeof(EventKaijuReturnToWild), new EventHandler(this.EventHandler_KaijuStatusChanged));
		this.eventHandlers.Add(typeof(EventKaijuTamed), new EventHandler(this.EventHandler_KaijuStatusChanged));
		this.eventHandlers.Add(typeof(EventKaijuRelocated), new EventHandler(this.EventHandler_KaijuRelocated));
	}

	/// <summary>
	/// Reparents this transform to the patch holding the kaiju's tile, moving the culling
	/// subscription only when the patch changes. Local position is the tile's absolute 2D position
	/// minus the patch origin, with y replaced by terrain altitude: tile (30, 0, 45) on a patch at
	/// (20, 0, 40) gives local (10, altitude, 5).
	/// </summary>
	private void Update3DPosition()
	{
		WorldPosition worldPosition = this.Kaiju.WorldPosition;
		WorldPatch worldPatch = this.globalPositionningService.GetWorldPatch(worldPosition);
		if (this.parent == null || this.parent != worldPatch)
		{
			if (this.parent != null)
			{
				this.parent.OnPreDeactivationByCulling -= this.ParentWorldPatch_OnPreDeactivationByCulling;
			}
			this.parent = worldPatch;
			base.transform.parent = this.parent.RootedTransform;
			this.parent.OnPreDeactivationByCulling += this.ParentWorldPatch_OnPreDeactivationByCulling;
		}
		Vector3 absoluteWorldPosition2D = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
		Vector3 position = absoluteWorldPosition2D - this.parent.AbsoluteWorldPosition2D;
		float altitudeFromAbsoluteWorldPosition = this.globalPositionningService.GetAltitudeFromAbsoluteWorldPosition(absoluteWorldPosition2D);
		base.transform.localPosition = new Vector3(position.x, altitudeFromAbsoluteWorldPosition, position.z);
		// Keeps the pivot and culling anchor in step with the model.
		this.UpdateProxyPivotTransform();
	}

	/// <summary>
	/// Copies the kaiju's orientation into WorldOrientation and applies it relative to the patch
	/// parent.
	/// </summary>
	private void Update3DRotation()
	{
		this.WorldOrientation = this.Kaiju.WorldOrientation;
		base.transform.localRotation = this.WorldOrientation.ToQuaternion();
	}

	/// <summary>
	/// Same placement as Update3DPosition but for the pivot only, so a relocation can move the
	/// outline and culling anchor before the model moves; the culling service is then touched with
	/// this entity.
	/// </summary>
	private void UpdateProxyPivotTransform()
	{
		WorldPosition worldPosition = this.Kaiju.WorldPosition;
		WorldPatch worldPatch = this.globalPositionningService.GetWorldPatch(worldPosition);
		this.proxyPivotInstance.transform.parent = worldPatch.RootedTransform;
		Vector3 absoluteWorldPosition2D = AbstractGlobalPositionning.GetAbsoluteWorldPosition2D((int)worldPosition.Row, (int)worldPosition.Column);
		Vector3 position = absoluteWorldPosition2D - worldPatch.AbsoluteWorldPosition2D;
		float altitudeFromAbsoluteWorldPosition = this.globalPositionningService.GetAltitudeFromAbsoluteWorldPosition(absoluteWorldPosition2D);
		this.proxyPivotInstance.transform.localPosition = new Vector3(position.x, altitudeFromAbsoluteWorldPosition, position.z);
		if (this.worldEntityCullingService != null)
		{
			this.worldEntityCullingService.Touch(this);
		}
	}

	private void UnregisterEventHandlers()
	{
		// Called first in Release, before the event service subscription is removed.
		this.eventHandlers.Clear();
		this.eventHandlers = null;
	}

	/// <summary>
	/// Walks every renderer, inactive ones included, and each of its materials. _FactionColor
	/// receives the empire color and the y component of _ViewSensitivity is zeroed with x, z and w
	/// kept; materials lacking a property are left alone.
	/// </summary>
	private void UpdateMaterial()
	{
		Color color = this.Kaiju.Empire.Color;
		Renderer[] renderers = this.kaijuTypeInstance.GetComponentsInChildren<Renderer>(true);
		if (renderers != null)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				// materials returns this renderer's own instances, so the edits stay per renderer.
				Material[] materials = renderers[i].materials;
				foreach (Material material in materials)
				{
					if (material != null)
					{
						if (WorldKaiju.factionColorShaderPropertyId == -1)
						{
							WorldKaiju.factionColorShaderPropertyId = Shader.PropertyToID(WorldKaiju.factionColorShaderPropertyName);
						}
						if (material.HasProperty(WorldKaiju.factionColorShaderPropertyId))
						{
							material.SetColor(WorldKaiju.factionColorShaderPropertyId, color);
						}
						if (WorldKaiju.viewSensitivityShaderPropertyId == -1)
						{
							WorldKaiju.viewSensitivityShaderPropertyId = Shader.PropertyToID(WorldKaiju.viewSensitivityShaderPropertyName);
						}
						if (material.HasProperty(WorldKaiju.viewSensitivityShaderPropertyId))
						{
							Vector4 vector = material.GetVector(WorldKaiju.viewSensitivityShaderPropertyId);
							vector.y = 0f;
							material.SetVector(WorldKaiju.viewSensitivityShaderPropertyId, vector);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks for the outline renderer under the pivot first, where an earlier call moved it, then
	/// under the model, where the prefab holds it. It is cleared, moved onto the pivot with
	/// identity world rotation, and redrawn over the region of the kaiju's tile in the empire
	/// color; with no region it stays cleared.
	/// </summary>
	private void UpdateWorldAreaHexagonRenderer()
	{
		WorldAreaHexagonRenderer worldAreaHexagonRenderer = null;
		if (this.proxyPivotInstance != null)
		{
			worldAreaHexagonRenderer = this.proxyPivotInstance.GetComponentInChildren<WorldAreaHexagonRenderer>();
		}
		if (worldAreaHexagonRenderer == null)
		{
			worldAreaHexagonRenderer = this.kaijuTypeInstance.GetComponentInChildren<WorldAreaHexagonRenderer>();
		}
		if (worldAreaHexagonRenderer == null)
		{
			return;
		}
		worldAreaHexagonRenderer.ClearContentASAP();
		worldAreaHexagonRenderer.transform.parent = this.proxyPivotInstance.transform;
		worldAreaHexagonRenderer.transform.localPosition = Vector3.zero;
		worldAreaHexagonRenderer.transform.rotation = Quaternion.identity;
		Region region = this.worldPositionningService.GetRegion(this.Kaiju.WorldPosition);
		if (region == null)
		{
			return;
		}
		worldAreaHexagonRenderer.SetColor(this.Kaiju.Empire.Color);
		worldAreaHexagonRenderer.SetWorldArea(region.WorldPositions, this.Kaiju.WorldPosition, this.globalPositionningService);
		worldAreaHexagonRenderer.SetMaterialSelectionStatus(true, true, true);
		worldAreaHexagonRenderer.SetOnDestroyLaunchAutokillAnimation(2f);
	}
}
