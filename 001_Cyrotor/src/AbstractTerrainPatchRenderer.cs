using System.Collections.Generic;
using Cyrotor.Unity.Graphics.Renderer;
using UnityEngine;

/// <summary>
/// Base of the renderers of a world patch's terrain: a component of the patch that draws the
/// primitives its content adds (nothing is drawn here).
/// </summary>
public abstract class AbstractTerrainPatchRenderer : MonoBehaviour
{
	private readonly List<Primitive> primitives = new List<Primitive>();

	public WorldViewTechnique WorldViewTechnique { get; set; }

	public IGlobalPositionningService GlobalPositionningService
	{
		get
		{
			return this.WorldViewTechnique.GetService<IGlobalPositionningService>();
		}
	}

	public IList<Primitive> Primitives
	{
		get
		{
			return this.primitives.AsReadOnly();
		}
	}

	/// <summary>
	/// Gets where the patch starts in the world, along x: the instances of the patch are laid out
	/// from there.
	/// </summary>
	public float OffsetX
	{
		get
		{
			return base.transform.position.x;
		}
	}

	public float OffsetZ
	{
		get
		{
			return base.transform.position.z;
		}
	}

	public void AddPrimitive(Primitive primitive)
	{
		this.primitives.Add(primitive);
	}

	public void DeletePrimitive(Primitive primitive)
	{
		this.primitives.Remove(primitive);
	}
}
