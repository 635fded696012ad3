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

	public void AddPrimitive(Primitive primitive)
	{
		this.primitives.Add(primitive);
	}

	public void DeletePrimitive(Primitive primitive)
	{
		this.primitives.Remove(primitive);
	}
}
