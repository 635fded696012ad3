using System;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// A square of the world's tiles: its transform roots what stands on them, and it keeps the parts
/// of its content that must be built again (dirty flags), and the renderer of its terrain.
/// </summary>
public class WorldPatch : Behaviour
{
	public event EventHandler OnPreDeactivationByCulling;

	/// <summary>
	/// Gets the absolute position of the patch's first tile, where its transform stands.
	/// </summary>
	public Vector3 AbsoluteWorldPosition2D { get; internal set; }

	public Transform RootedTransform
	{
		get
		{
			return base.transform;
		}
	}

	/// <summary>
	/// Gets the parts of the patch that must be built again.
	/// </summary>
	public ulong DirtyFlags { get; private set; }

	public void Invalidate(ulong parts)
	{
		this.DirtyFlags |= parts;
	}

	public bool TryGetPatchRenderer(out AbstractTerrainPatchRenderer patchRenderer)
	{
		patchRenderer = base.GetComponent<AbstractTerrainPatchRenderer>();
		return patchRenderer != null;
	}

	public bool TryGetPatchRenderer<T>(out T patchRenderer) where T : AbstractTerrainPatchRenderer
	{
		patchRenderer = base.GetComponent<T>();
		return patchRenderer != null;
	}

	/// <summary>
	/// The parts of a patch's content.
	/// </summary>
	public static class DirtyFlag
	{
		public const ulong Buildings = 8ul | 16ul;
	}
}
