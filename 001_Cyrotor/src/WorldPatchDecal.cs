/*
 * Projects a decal onto the terrain of the world patch it sits under and keeps the clipped mesh as
 * a render primitive on that patch's renderer. Start walks up the transform parents looking for a
 * WorldPatch; without one the MeshFilter just gets a flat unit quad. With one, a separate
 * coroutine asks the patch renderer for the decal's grid position, has a pooled decal clipper cut
 * a mesh from the patch, stores a region, fortress or empire index in the clipper's custom colour
 * when Usage asks for it, and adds the mesh as a primitive. Releasing either fades the primitive
 * out through a shader visibility vector and lets it remove itself, or deletes it at once.
 */
using System;
using System.Collections;
using Cyrotor;
using Cyrotor.Geometry;
using Cyrotor.Graphics.Tools;
using Cyrotor.StringManipulation;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Graphics.Renderer;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Native.Mouse;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.View;
using Cyrotor.Unity.Xml.Serialization;
using Cyrotor.Unity.Xml.Serialization.UnityAdapters;
using Cyrotor.Utilities.Maps;
using Cyrotor.WorldGenerator;
using Cyrotor.WorldGenerator.Embedded;
using Cyrotor.WorldGenerator.Generator;
using Cyrotor.Xml;
using Hx.Geometry;
using Hx.Geometry.Decals;
using Swordfish.NET.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class WorldPatchDecal : WorldPatchDependantBehaviour
{
	/// <summary>
	/// Set by Start from the parent chain and cleared in OnDestroy. ReleasePrimitive reads it only
	/// when a primitive exists, and a primitive is only created after a patch was found.
	/// </summary>
	protected WorldPatch WorldPatch
	{
		get;
		private set;
	}

	//The maximum angle where decal can be. After this angle, the decal is canceled.
	public float MaximumAngle = 25.0f;

	//The distance above terrain at which to project the decal
	public float PushDistance;

	//The additional distance above terrain, varying with the tile position
	public float RandomPushDistance = 0.002f;

	//Is the decal projected on Ground
	public bool ShowOnGround = true;

	//Is the decal projected on Holes
	public bool ShowOnHole;

	//Is the decal projected on Water
	public bool ShowOnWater;

	//Is the decal projected on river bed
	public bool ShowOnRiverBed;

	//the tiling to be applied to all decal textures
	public Vector2 Tiling = Vector2.one;

	//the UV offset to be applied to all decals texturesx
	public Vector2 Offset = Vector2.zero;

	//The transition time between show and hide, during which the decal goes from a projected state to a non-projected state.
	public float VisibilityTransitionTime;

	//The usage of the decal that controls how it's handled when it's generated.
	public WorldPatchDecalUsage Usage;

	/// <summary>
	/// Start time of the current visibility transition; it changes only when
	/// SetPrimitiveMaterialStatus is called with resetTimer true, so the first fade-in on a new
	/// instance is stamped with the default value 0.
	/// </summary>
	private float baseTime;

	/// <summary>
	/// Render primitive added to the patch renderer by ProjectNoCoroutine; null before projection
	/// and after release.
	/// </summary>
	private Primitive primitive;

	/// <summary>
	/// Passes a zero duration so ReleasePrimitive deletes the primitive at once instead of fading
	/// it out.
	/// </summary>
	public override void ClearContentASAP()
	{
		base.ClearContentASAP();
		ReleasePrimitive(0f);
	}

	/// <summary>
	/// Returns the first WorldPatch on the parent, grandparent and so on, skipping this object
	/// itself, or null once the root has been passed.
	/// </summary>
	protected WorldPatch FindWorldPatch()
	{
		WorldPatch worldPatch = null;
		// All the work is in the loop header: each step reads the component on the current
		// ancestor and then moves up, and the condition stops the loop as soon as one is found.
		for (Transform transform = base.transform.parent; worldPatch == null && transform != null; worldPatch = transform.GetComponent<WorldPatch>(), transform = transform.parent)
		{
		}
		return worldPatch;
	}

	/// <summary>
	/// Looks up the patch first, because both projection and release go through it to reach the
	/// patch renderer.
	/// </summary>
	protected override IEnumerator Start()
	{
		WorldPatch = FindWorldPatch();
		if (WorldPatch == null)
		{
			// Without a patch there is nothing to clip against, so the object gets a plain quad
			// mesh and is drawn by its own renderer.
			FillMeshFilterMeshIFN();
		}
		else
		{
			// Instead of yielding directly to Project, we start a new coroutine so
			// that exceptions can be caught directly inside of it.
			Cyrotor.Unity.UnityCoroutine.StartCoroutine(this, Project());
		}
		yield break;
	}

	/// <summary>
	/// Passes VisibilityTransitionTime so a destroyed decal can fade out: with a positive time the
	/// primitive is left to remove itself after the transition.
	/// </summary>
	protected virtual void OnDestroy()
	{
		ReleasePrimitive(VisibilityTransitionTime);
		// Cleared only after the release, because ReleasePrimitive needs the patch to reach its
		// renderer.
		WorldPatch = null;
	}

	/// <summary>
	/// The extra offset depends only on the parity of the row and column, giving four levels for
	/// non-negative positions: 0, 0.33, 0.66 and 0.99 times RandomPushDistance. With the default
	/// 0.002, an odd row and an even column give 0.33 × 0.002 = 0.00066, so neighbouring tiles'
	/// decals sit at slightly different heights.
	/// </summary>
	protected float GetRandomPushDistance(AbstractTerrainPatchRenderer patchRenderer, WorldPosition worldPosition)
	{
		if (RandomPushDistance != 0)
		{
			float patchRatio = (float)(worldPosition.Row % 2) * 0.33f + (float)(worldPosition.Column % 2) * 0.66f;
			return patchRatio * RandomPushDistance;
		}
		return 0.0f;
	}

	/// <summary>
	/// Builds the clipped decal mesh for one grid position: it adds the push distances, turns the
	/// Show flags into a surface mask, chooses clipper options and a custom colour from Usage, runs
	/// the clipper and hands it back. The result may be null, and callers check for that.
	/// </summary>
	protected Mesh CreateDecalMesh(AbstractTerrainPatchRenderer patchRenderer, Matrix4x4 projectionMatrix, WorldPosition worldPosition)
	{
		float pushDistance = PushDistance + GetRandomPushDistance(patchRenderer, worldPosition);
		IDecalManagerService decalManagerService = patchRenderer.WorldViewTechnique.GetService<IDecalManagerService>();
		// The clipper is borrowed from the decal manager service and returned with ReleaseClipper
		// as soon as Decal has produced the mesh.
		IDecalClipper iDecalClipper = decalManagerService.GetOrCreateIDecalClipper();
		// Each enabled Show flag adds its surface bit; with only the default ShowOnGround set the
		// mask is just PickMaskGround, and with every flag off it is 0.
		int mask = (ShowOnGround ? Hx.Geometry.WorldMeshes.EncodingValues.PickMaskGround : 0) |
			(ShowOnHole ? Hx.Geometry.WorldMeshes.EncodingValues.PickMaskHole : 0) |
			(ShowOnWater ? Hx.Geometry.WorldMeshes.EncodingValues.PickMaskWater : 0) |
			(ShowOnRiverBed ? Hx.Geometry.WorldMeshes.EncodingValues.PickMaskRiverBed : 0);

		// Road decals ask the clipper to copy vertex colours from the collidable mesh; those
		// colours are remapped after clipping.
		bool addCollidableColorOption = Usage == WorldPatchDecalUsage.Road;
		// District, Fortress and CreepingNode decals carry an index in the custom colour; the
		// single | evaluates all three comparisons but gives the same result as ||.
		bool addCustomColorOption = Usage == WorldPatchDecalUsage.District | Usage == WorldPatchDecalUsage.Fortress | Usage == WorldPatchDecalUsage.CreepingNode;
		int optionMask = (addCustomColorOption ? IDecalClipperOptions.OptionAddCustomColor : 0) | (addCollidableColorOption ? IDecalClipperOptions.OptionAddColorFromCollidableMesh : 0);

		// For districts the index is the entry of the region map under the decal.
		if (Usage == WorldPatchDecalUsage.District)
		{
			WorldViewTechnique worldViewTechnique = patchRenderer.WorldViewTechnique;
			GridMap<short> regionMap = worldViewTechnique.WorldController.WorldAtlas.GetMap(WorldAtlas.Maps.Regions) as GridMap<short>;
			short regionIndex = regionMap.GetValue(worldPosition);
			// The short is split into two bytes: region 300 gives blue 300 / 256 = 1 and alpha 300
			// % 256 = 44.
			Color32 customColor32 = new Color32(0, 0, (byte)(regionIndex / 256), (byte)(regionIndex % 256)); // (red & green don't matter, they're for shader values)
			iDecalClipper.SetCustomColor(customColor32);
		}
		// Fortress decals encode the region renderer's pixel index for the fortress at this
		// position, found through the region's naval empire and its PirateCouncil agency, using
		// the same high and low byte split.
		if (Usage == WorldPatchDecalUsage.Fortress)
		{
			WorldViewTechnique worldViewTechnique = patchRenderer.WorldViewTechnique;

			RegionRenderer regionRenderer = worldViewTechnique.Services.GetService<RegionRenderer>();
			Diagnostics.Assert(regionRenderer != null);

			GridMap<short> regionMap = worldViewTechnique.WorldController.WorldAtlas.GetMap(WorldAtlas.Maps.Regions) as GridMap<short>;
			short regionIndex = regionMap.GetValue(worldPosition);

			Region region = worldViewTechnique.WorldController.World.Regions[regionIndex];
			PirateCouncil pirateCouncil = region.NavalEmpire.GetAgency<PirateCouncil>();
			Fortress fortress = pirateCouncil.GetFortressAt(worldPosition);
			int fortressPixelIndex = regionRenderer.GetFortressPixelIndex(fortress);

			Color32 color = new Color32(0, 0, (byte)(fortressPixelIndex / 256), (byte)(fortressPixelIndex % 256));

			iDecalClipper.SetCustomColor(color);
		}

		// Creeping node decals find the point of interest at this position, tint the material with
		// the owning empire's colour, and encode the empire index in the custom colour.
		if (Usage == WorldPatchDecalUsage.CreepingNode)
        {
			GridMap<PointOfInterest> pointOfInterestMap = patchRenderer.WorldViewTechnique.WorldController.WorldAtlas.GetMap(WorldAtlas.Maps.PointOfInterest) as GridMap<PointOfInterest>;
			PointOfInterest pointOfInterest = pointOfInterestMap.GetValue(worldPosition);
			if (pointOfInterest != null)
            {
				var gameService = Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.Game.IGameService>();
				Diagnostics.Assert(gameService != null);

				var entityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
				Diagnostics.Assert(entityRepositoryService != null);

				CreepingNode creepingNode = null;
				Diagnostics.Assert(entityRepositoryService.TryGetValue(pointOfInterest.CreepingNodeGUID, out creepingNode), "Couldn't retrieve creeping node.");
				var empire = creepingNode.Empire;
				Diagnostics.Assert(empire != null, "Couldn't retrieve empire.");

				// Renderer.material gives this renderer its own material instance, which
				// sharedMaterial then returns, so the primitive built later in ProjectNoCoroutine
				// carries this faction colour.
				GetComponent<MeshRenderer>().material.SetColor("_FactionColor", empire.Color);

				var color = new Color32(0, 0, (byte)(empire.Index / 256), (byte)(empire.Index % 256));
				iDecalClipper.SetCustomColor(color);
			}
			else
            {
				// Without a point of interest no custom colour is set, but the mesh is still
				// clipped.
				Diagnostics.LogError("Decal usage has been set to \"CreepingNode\" but no creeping node could be found at WorldPosition: {0}.", worldPosition.ToString());
			}
		}

		// Runs the clip with every setting gathered above; the mesh can be null, which the remap
		// and the checks below allow.
		Mesh mesh = iDecalClipper.Decal(WorldPatch, pushDistance, projectionMatrix, Tiling, Offset, MaximumAngle, mask, optionMask);
		decalManagerService.ReleaseClipper(iDecalClipper);

		// For roads, the red and green of each vertex colour hold terrain ids from the geometry
		// and are replaced by road indices from the technique's table, so a red of 3 becomes
		// TerrainIdInGeometryToRoadIndex[3]; blue and alpha are left as they are.
		if (addCollidableColorOption && mesh != null)
		{
			DefaultWorldViewTechnique defaultViewTechnique = patchRenderer.WorldViewTechnique as DefaultWorldViewTechnique;

			Color32[] roadVertexColors = mesh.colors32;
			byte[] roadToTerrainTypeIndex = defaultViewTechnique.HxTechniqueGraphicData.TerrainIdInGeometryToRoadIndex;
			for (int index = 0; index < roadVertexColors.Length; index++)
			{
				roadVertexColors[index].r = roadToTerrainTypeIndex[roadVertexColors[index].r];
				roadVertexColors[index].g = roadToTerrainTypeIndex[roadVertexColors[index].g];
			}
			// Mesh.colors32 returns a copy of the colours, so the edited array has to be assigned
			// back for the remap to reach the mesh.
			mesh.colors32 = roadVertexColors;
		}

		// Index-carrying usages must come back with vertex colours whenever a mesh exists.
		Diagnostics.Assert(Usage != WorldPatchDecalUsage.Fortress || mesh == null || mesh.colors32.Length > 0);
		Diagnostics.Assert(Usage != WorldPatchDecalUsage.District || mesh == null || mesh.colors32.Length > 0);
		return mesh;
	}

	/// <summary>
	/// Fallback when no WorldPatch is found: gives the MeshFilter a unit quad in the XZ plane
	/// centred on the origin and raised by PushDistance, unless a mesh is already assigned. The
	/// mesh comes from the graphic object pool when that singleton exists, otherwise it is a new
	/// Mesh.
	/// </summary>
	private void FillMeshFilterMeshIFN()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter != null && meshFilter.sharedMesh == null)
		{
			Mesh mesh = ((!(UnityGraphicObjectPool.Singleton == null)) ? UnityGraphicObjectPool.Singleton.GetOrCreateMesh(PrimitiveLayerMask.Decal) : new Mesh());
			Vector3[] vertices = new Vector3[4];
			Vector2[] uvs = new Vector2[4];
			Vector4[] tangents = new Vector4[4];
			Vector3[] normals = new Vector3[4];
			int[] triangles = new int[6];
			// The vertex index is i * 2 + j, so vertex 0 is at (-0.5, -0.5), 1 at (0.5, -0.5), 2
			// at (-0.5, 0.5) and 3 at (0.5, 0.5) in x and z.
			for (int i = 0; i <= 1; i++)
			{
				for (int j = 0; j <= 1; j++)
				{
					int vertexIndex = i * 2 + j;
					vertices[vertexIndex] = new Vector3((float)j - 0.5f, PushDistance, (float)i - 0.5f);
					// UVs apply Tiling and Offset, so vertex 3 gets (Tiling.x + Offset.x, Tiling.y
					// + Offset.y); the Vector3 built here converts to a Vector2 with z dropped.
					uvs[vertexIndex] = new Vector3((float)j * Tiling.x + Offset.x, (float)i * Tiling.y + Offset.y);
					normals[vertexIndex] = new Vector3(0f, 1f, 0f);
					tangents[vertexIndex] = new Vector4(1f, 0f, 0f, -1f);
				}
			}
			// The two triangles 0-2-3 and 0-3-1 are wound so that cross(b - a, c - a) points along
			// +Y, matching the upward normals.
			triangles[0] = 0;
			triangles[1] = 2;
			triangles[2] = 3;
			triangles[3] = 0;
			triangles[4] = 3;
			triangles[5] = 1;
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.tangents = tangents;
			mesh.uv = uvs;
			mesh.triangles = triangles;
			meshFilter.sharedMesh = mesh;
		}
	}

	/// <summary>
	/// Does nothing without a primitive, and returns early, keeping the reference, if the patch
	/// renderer cannot be found. Otherwise a positive duration makes the primitive fade out and
	/// remove itself, and zero or less deletes it now. The argument only picks the branch; the fade
	/// length and the kill delay come from VisibilityTransitionTime.
	/// </summary>
	private void ReleasePrimitive(float transitionDuration)
	{
		if (primitive != null)
		{
			AbstractTerrainPatchRenderer patchRenderer = null;
			if (!WorldPatch.TryGetPatchRenderer(out patchRenderer))
			{
				return;
			}
			if (transitionDuration > 0f)
			{
				// resetTimer true stamps the fade-out as starting now, and the blend starts
				// wherever a running fade-in had got to. When the graphics setting turns the
				// effect off, no fade is written, but the primitive is still removed after the
				// delay.
				SetPrimitiveMaterialStatus(visible: false, VisibilityTransitionTime, resetTimer: true);
				primitive.LaunchAutoKillIn(VisibilityTransitionTime);
			}
			else
			{
				patchRenderer.DeletePrimitive(primitive);
			}
			primitive = null;
		}
	}

	/// <summary>
	/// All the work happens in the first step; the single yield only ends the coroutine a frame
	/// later.
	/// </summary>
	private IEnumerator Project()	
	{
		ProjectNoCoroutine();
		yield return null;
	}

	/// <summary>
	/// Maps the decal's position to a grid position, clips a mesh with the transform's
	/// localToWorldMatrix as the projection, and wraps the mesh in a non-streamed decal Primitive
	/// added to the patch renderer. Nothing is added when the mesh is null or the object has no
	/// Renderer.
	/// </summary>
	private void ProjectNoCoroutine()
	{
		AbstractTerrainPatchRenderer patchRenderer = null;
		if (!WorldPatch.TryGetPatchRenderer(out patchRenderer))
		{
			global::Cyrotor.Diagnostics.LogError("Could not find the terrain patch renderer in the parent world patch.");
		}
		else
		{
			WorldPosition worldPosition = patchRenderer.GlobalPositionningService.GetWorldPosition(base.transform.position);
			Mesh mesh = CreateDecalMesh(patchRenderer, base.transform.localToWorldMatrix, worldPosition);
			if (mesh != null)
			{
				Renderer decalRenderer = GetComponent<Renderer>();
				if (decalRenderer != null)
				{
					primitive = new Primitive(PrimitiveLayerMask.Decal, mesh, stream: false);
					// Several shared materials are passed on as an array; with one or none, the
					// single sharedMaterial is used.
					if (decalRenderer.sharedMaterials != null && decalRenderer.sharedMaterials.Length > 1)
					{
						primitive.PrimitiveMaterials = decalRenderer.sharedMaterials;
					}
					else
					{
						primitive.PrimitiveMaterial = decalRenderer.sharedMaterial;
					}
					primitive.CastShadows = false;
					// Not clearable, with an identity matrix, so the clipped vertices are drawn as
					// the clipper returned them.
					primitive.NotClearable = true;
					primitive.PrimitiveMatrix = Matrix4x4.identity;
					// Runs before AddPrimitive, so any fade-in property block is already on the
					// primitive when the renderer receives it.
					PatchPrimitiveBeforeAddToPatchRenderer(patchRenderer, primitive);
					patchRenderer.AddPrimitive(primitive);
				}
			}
		}
	}

	/// <summary>
	/// Only decals with a positive transition time fade in. SetPrimitiveMaterialStatus works on the
	/// primitive field, which ProjectNoCoroutine has just set to the same object passed here.
	/// </summary>
	private void PatchPrimitiveBeforeAddToPatchRenderer(AbstractTerrainPatchRenderer patchRenderer, Primitive primitive)
	{
		if (VisibilityTransitionTime > 0f)
		{
			SetPrimitiveMaterialStatus(visible: true, VisibilityTransitionTime, resetTimer: false);
		}
	}

	private static string visibilityStatusShaderName = "_VisibilityStatus";
	/// <summary>
	/// The shader property id is looked up once and cached in this static; -1 means it has not been
	/// resolved yet.
	/// </summary>
	private static int visibilityStatusShaderId = -1;

	/// <summary>
	/// Writes a Vector4 to _VisibilityStatus: x is the target status (1 shown, 0 hidden), y the end
	/// time, z the starting status and w the start time. If a transition was written before, the
	/// new one starts from wherever the old one stands at the new start time, so a fade interrupted
	/// halfway reverses from the middle.
	/// </summary>
	private void SetPrimitiveMaterialStatus(bool visible, float transitionTime, bool resetTimer)
	{
		// Does nothing unless the UseGOTEffect graphics setting is on and the transition time is
		// positive.
		if (GameManager.Preferences.GameGraphicSettings.UseGOTEffect && transitionTime > 0f)
		{
			if (visibilityStatusShaderId == -1)
			{
				visibilityStatusShaderId = Shader.PropertyToID(visibilityStatusShaderName);
			}
			if (resetTimer)
			{
				baseTime = Time.time;
			}
			float startTime = baseTime;
			float targetStatus = (visible ? 1f : 0f);
			// With no earlier block the transition starts from the opposite of the target, so a
			// fade-in starts at 0.
			float currentStatus = 1f - targetStatus;
			if (primitive.PrimitiveMaterialPropertyBlock != null)
			{
				Vector4 previousStatus = primitive.PrimitiveMaterialPropertyBlock.GetVector(visibilityStatusShaderId);
				// The earlier transition is either finished (its target), not yet begun (its start
				// status), or partway through.
				if (startTime >= previousStatus.y)
				{
					currentStatus = previousStatus.x;
				}
				else if (startTime <= previousStatus.w)
				{
					currentStatus = previousStatus.z;
				}
				else
				{
					// y minus w is positive here, since the two branches above catch the ends.
					// Example: an earlier fade-in stored as (1, 4, 0, 2) and a fade-out starting
					// at 3 give progress (3 - 2) / (4 - 2) = 0.5 and a status of 0.5, so the new
					// vector is (0, 3 + transitionTime, 0.5, 3).
					float progress = (startTime - previousStatus.w) / (previousStatus.y - previousStatus.w);
					Cyrotor.Diagnostics.Assert(progress >= 0f);
					Cyrotor.Diagnostics.Assert(progress <= 1f);
					currentStatus = (1f - progress) * previousStatus.z + progress * previousStatus.x;
				}
			}
			// The primitive's existing block is reused, so other properties already on it are
			// kept.
			MaterialPropertyBlock materialPropertyBlock = ((primitive.PrimitiveMaterialPropertyBlock != null) ? primitive.PrimitiveMaterialPropertyBlock : new MaterialPropertyBlock());
			materialPropertyBlock.SetVector(visibilityStatusShaderId, new Vector4(targetStatus, startTime + transitionTime, currentStatus, startTime));
			primitive.PrimitiveMaterialPropertyBlock = materialPropertyBlock;
		}
	}
}
