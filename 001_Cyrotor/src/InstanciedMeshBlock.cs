using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block of instances of a mesh that a patch draws in one layer: the positions of its
/// instances; nothing is drawn.
/// </summary>
public class InstanciedMeshBlock
{
	public InstanciedMeshBlock(PrimitiveLayerMask primitiveLayerMask, int pixelsPerInstance)
	{
		this.PrimitiveLayerMask = primitiveLayerMask;
		this.PixelsPerInstance = pixelsPerInstance;
		this.Positions = new List<Vector3>();
	}

	public PrimitiveLayerMask PrimitiveLayerMask { get; private set; }

	public int PixelsPerInstance { get; private set; }

	public List<Vector3> Positions { get; private set; }

	public bool IsClosed { get; set; }
}
