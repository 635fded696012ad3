using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The view of the world map. Entering it loads its world view technique, "3D" unless another
/// was loaded before: the technique is made from its prefab among the resources
/// (WorldViewTechniques/name); leaving it unloads the technique. Each technique loaded, and
/// released, is told to the listeners. The view looks through the scene's camera.
/// </summary>
public class WorldView : Cyrotor.Unity.View.View
{
	public const string DefaultWorldViewTechniqueName = "3D";

	public event System.EventHandler<WorldViewTechniqueChangeEventArgs> WorldViewTechniqueChange;

	public WorldViewTechnique CurrentWorldViewTechnique { get; private set; }

	public string CurrentWorldViewTechniqueName { get; private set; }

	/// <summary>
	/// Unloads the current technique and loads the one of that name.
	/// </summary>
	public void ReloadWorldViewTechnique(string worldViewTechniqueName)
	{
		base.StartCoroutine(this.LoadWorldViewTechnique(worldViewTechniqueName));
	}

	/// <summary>
	/// Centres the camera on the target's tile (a world position, or what stands on one: a kaiju
	/// stands where its active troops do), keeping its height and the way it looks; when asked,
	/// selects the cursor target of the target's world entity, as a click on it would, so that
	/// its cursor opens.
	/// </summary>
	public override void SelectAndCenter(object target, bool select)
	{
		if (this.CurrentWorldViewTechnique == null)
		{
			return;
		}
		if (target is Kaiju)
		{
			target = ((Kaiju)target).GetActiveTroops();
		}
		WorldPosition worldPosition = (target is WorldPosition) ? (WorldPosition)target : ((target is IWorldPositionable) ? ((IWorldPositionable)target).WorldPosition : WorldPosition.Invalid);
		if (worldPosition.IsValid)
		{
			Vector3 position = this.CurrentWorldViewTechnique.GetService<IGlobalPositionningService>().Get3DPosition(worldPosition);
			Transform cameraTransform = base.CameraController.Camera.transform;
			Vector3 forward = cameraTransform.forward;
			cameraTransform.position = position - forward * ((cameraTransform.position.y - position.y) / -forward.y);
		}
		WorldEntity worldEntity;
		if (select && target is IGameEntity && this.CurrentWorldViewTechnique.WorldController.TryGetWorldEntity(((IGameEntity)target).GUID, out worldEntity))
		{
			CursorTarget cursorTarget = worldEntity.GetComponent<CursorTarget>();
			if (cursorTarget != null && cursorTarget.ValidateSelection())
			{
				Services.GetService<Cyrotor.Unity.View.ICursorTargetService>().Select(cursorTarget);
			}
		}
	}

	/// <summary>
	/// Entering the view loads its technique; the world cursor is then the cursor, unless another
	/// is active.
	/// </summary>
	protected override IEnumerator OnViewEnter()
	{
		yield return base.OnViewEnter();
		base.CameraController = new WorldViewCameraController(this, Object.FindObjectOfType<Camera>());
		yield return this.LoadWorldViewTechnique(this.CurrentWorldViewTechniqueName ?? WorldView.DefaultWorldViewTechniqueName);
		Cyrotor.Unity.View.ICursorService cursorService = Services.GetService<Cyrotor.Unity.View.ICursorService>();
		if (cursorService != null && cursorService.CurrentCursor == null)
		{
			cursorService.ChangeCursor(typeof(WorldCursor));
		}
	}

	protected override IEnumerator OnViewLeave()
	{
		this.UnloadWorldViewTechnique();
		yield return base.OnViewLeave();
	}

	/// <summary>
	/// The technique lets its world entities go before the scene is destroyed.
	/// </summary>
	protected virtual void OnApplicationQuit()
	{
		this.UnloadWorldViewTechnique();
	}

	private IEnumerator LoadWorldViewTechnique(string worldViewTechniqueName)
	{
		GameObject prefab = Resources.Load("WorldViewTechniques/" + worldViewTechniqueName) as GameObject;
		if (prefab == null || prefab.GetComponent<WorldViewTechnique>() == null)
		{
			Diagnostics.LogError("There is no world view technique named '{0}'.", worldViewTechniqueName);
			yield break;
		}
		this.UnloadWorldViewTechnique();
		GameObject instance = Object.Instantiate<GameObject>(prefab);
		instance.name = worldViewTechniqueName;
		instance.transform.SetParent(base.transform, false);
		instance.SetActive(true);
		this.CurrentWorldViewTechniqueName = worldViewTechniqueName;
		this.CurrentWorldViewTechnique = instance.GetComponent<WorldViewTechnique>();
		yield return this.CurrentWorldViewTechnique.Load(this);
		this.OnWorldViewTechniqueChange(WorldViewTechniqueChangeAction.Loaded, this.CurrentWorldViewTechnique);
	}

	private void UnloadWorldViewTechnique()
	{
		if (this.CurrentWorldViewTechnique != null)
		{
			this.OnWorldViewTechniqueChange(WorldViewTechniqueChangeAction.Releasing, this.CurrentWorldViewTechnique);
			this.CurrentWorldViewTechnique.Unload();
			Object.Destroy(this.CurrentWorldViewTechnique.gameObject);
			this.CurrentWorldViewTechnique = null;
			this.OnWorldViewTechniqueChange(WorldViewTechniqueChangeAction.Released, null);
		}
	}

	private void OnWorldViewTechniqueChange(WorldViewTechniqueChangeAction action, WorldViewTechnique worldViewTechnique)
	{
		if (this.WorldViewTechniqueChange != null)
		{
			this.WorldViewTechniqueChange(this, new WorldViewTechniqueChangeEventArgs(action, worldViewTechnique));
		}
	}
}
