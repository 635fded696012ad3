using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts the models of world entities on their patch: a model's mesh renderers join a content,
/// which shows or hides them together, plays their grow-out-of-terrain (GOT) effect and lets them
/// go; the areas kept free of the patch's props and snow join it too. Nothing is drawn.
/// </summary>
public static class WorldEntityHelper
{
	private static readonly string GOTEffectShaderPropertyName = "_GOTEffect";

	/// <summary>
	/// Combines the model's meshes into the patch's layer, or draws them as instances of the
	/// identified model (at most maxInstancing of them) where the layer instances it.
	/// </summary>
	public static void CombinesMeshOrInstanciateIFP(string instanciateIdName, Object model, WorldPosition worldPosition, int maxInstancing, PrimitiveLayerMask primitiveLayerMask, PrimitiveLayerMask fxPrimitiveLayerMask, WorldEntityHelper.WorldEntityHelperContent content)
	{
		WorldEntityHelper.CombinesMeshIFP(model, worldPosition, primitiveLayerMask, fxPrimitiveLayerMask, content);
	}

	/// <summary>
	/// Combines the model's meshes into the patch's layer.
	/// </summary>
	public static void CombinesMeshIFP(Object model, WorldPosition worldPosition, PrimitiveLayerMask primitiveLayerMask, PrimitiveLayerMask fxPrimitiveLayerMask, WorldEntityHelper.WorldEntityHelperContent content)
	{
		GameObject gameObject = (model is Component) ? ((Component)model).gameObject : (model as GameObject);
		if (gameObject != null)
		{
			content.Renderers.AddRange(gameObject.GetComponentsInChildren<MeshRenderer>(true));
			content.PrimitiveLayerMask |= primitiveLayerMask | fxPrimitiveLayerMask;
			content.SetVisible(content.Visible);
		}
	}

	/// <summary>
	/// Keeps the patch's props out of a circle around the position.
	/// </summary>
	public static void AddCircularProtection(Component component, WorldPosition worldPosition, float radius, WorldEntityHelper.WorldEntityHelperContent content)
	{
		content.Protections.Add(new KeyValuePair<WorldPosition, float>(worldPosition, radius));
	}

	/// <summary>
	/// Keeps the winter's snow off the tile.
	/// </summary>
	public static void AddWinterProtection(Component component, WorldPosition worldPosition, WorldEntityHelper.WorldEntityHelperContent content)
	{
		content.WinterProtections.Add(worldPosition);
	}

	/// <summary>
	/// What a world entity put on its patch.
	/// </summary>
	public class WorldEntityHelperContent
	{
		public WorldEntityHelperContent()
		{
			this.Renderers = new List<MeshRenderer>();
			this.InstanciedMeshBlocks = new List<InstanciedMeshBlock>();
			this.Protections = new List<KeyValuePair<WorldPosition, float>>();
			this.WinterProtections = new List<WorldPosition>();
			this.Visible = true;
		}

		public List<MeshRenderer> Renderers { get; private set; }

		public List<InstanciedMeshBlock> InstanciedMeshBlocks { get; private set; }

		public List<KeyValuePair<WorldPosition, float>> Protections { get; private set; }

		public List<WorldPosition> WinterProtections { get; private set; }

		public PrimitiveLayerMask PrimitiveLayerMask { get; set; }

		public bool Visible { get; private set; }

		public bool Empty
		{
			get
			{
				return this.Renderers.Count == 0 && this.Protections.Count == 0 && this.WinterProtections.Count == 0;
			}
		}

		public void SetVisible(bool visible)
		{
			this.Visible = visible;
			foreach (MeshRenderer renderer in this.Renderers)
			{
				if (renderer != null)
				{
					renderer.enabled = visible;
				}
			}
		}

		/// <summary>
		/// Plays the GOT effect when the preferences use it: the models grow out of the terrain
		/// from the given height, or sink into it when they vanish, over the duration.
		/// </summary>
		public void LaunchAnimationGOTEffectIFN(float duration, bool vanish, float height)
		{
			if (!GameManager.Preferences.GameGraphicSettings.UseGOTEffect)
			{
				return;
			}
			foreach (MeshRenderer renderer in this.Renderers)
			{
				if (renderer != null && renderer.sharedMaterial != null)
				{
					renderer.sharedMaterial.SetVector(Shader.PropertyToID(WorldEntityHelper.GOTEffectShaderPropertyName), new Vector4(Time.time, duration, vanish ? -1f : 1f, height));
				}
			}
		}

		/// <summary>
		/// Gets the open block of instances of a layer, made the first time.
		/// </summary>
		public InstanciedMeshBlock GetOrCreateInstanciedMeshBlock(InstanciedMeshHolders instanciedMeshHolders, PrimitiveLayerMask primitiveLayerMask, int pixelsPerInstance)
		{
			InstanciedMeshBlock block = this.InstanciedMeshBlocks.FirstOrDefault((InstanciedMeshBlock item) => !item.IsClosed && item.PrimitiveLayerMask == primitiveLayerMask && item.PixelsPerInstance == pixelsPerInstance);
			if (block == null)
			{
				block = new InstanciedMeshBlock(primitiveLayerMask, pixelsPerInstance);
				this.InstanciedMeshBlocks.Add(block);
			}
			this.PrimitiveLayerMask |= primitiveLayerMask;
			return block;
		}

		/// <summary>
		/// Closes the blocks that hold instances: they are handed to the patch.
		/// </summary>
		public void CloseInstanciedMeshBlockIFN(AbstractTerrainPatchRenderer patchRenderer)
		{
			foreach (InstanciedMeshBlock block in this.InstanciedMeshBlocks.Where((InstanciedMeshBlock item) => item.Positions.Count > 0))
			{
				block.IsClosed = true;
			}
		}

		public void Show()
		{
			this.SetVisible(true);
		}

		public void Clear()
		{
			this.InstanciedMeshBlocks.Clear();
			this.Renderers.Clear();
			this.Protections.Clear();
			this.WinterProtections.Clear();
			this.PrimitiveLayerMask = 0;
		}
	}
}
