// A plain stand-in for the decal clipper of the Hx geometry library, which clips a decal against
// the world's meshes: neither the library nor the meshes are here, and nothing is drawn. It lays
// the decal's unit square, as its projection places it, flat on the ground of the tile under its
// centre, when that ground is of a picked kind.
using Hx.Geometry.Decals;
using UnityEngine;

/// <summary>
/// Builds the mesh of a decal over a world patch.
/// </summary>
public class DecalClipper : IDecalClipper
{
	private Color32 customColor;

	public void Unload()
	{
	}

	public void SetCustomColor(Color customColor)
	{
		this.customColor = customColor;
	}

	/// <summary>
	/// Gives the decal's square in world space, pushed above the ground, with its texture
	/// coordinates; the custom colour option gives its vertices the custom colour. No mesh when
	/// the ground under the decal is not picked.
	/// </summary>
	public Mesh Decal(WorldPatch worldPatch, float pushDistance, Matrix4x4 projectionMatrix, Vector2 uvTiling, Vector2 uvOffset, float maximumAngle, int pickMask, int options)
	{
		AbstractTerrainPatchRenderer patchRenderer;
		float height = 0f;
		int surface = 0;
		if (!worldPatch.TryGetPatchRenderer(out patchRenderer) || !patchRenderer.GlobalPositionningService.GetWorldInfoFromAbsoluteWorldPosition(projectionMatrix.MultiplyPoint(Vector3.zero), pickMask, true, ref height, ref surface))
		{
			return null;
		}
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		Vector3[] normals = new Vector3[4];
		for (int index = 0; index < 4; index++)
		{
			Vector3 vertex = projectionMatrix.MultiplyPoint(new Vector3((float)(index % 2) - 0.5f, 0f, (float)(index / 2) - 0.5f));
			vertices[index] = new Vector3(vertex.x, height + pushDistance, vertex.z);
			uvs[index] = new Vector2((float)(index % 2) * uvTiling.x + uvOffset.x, (float)(index / 2) * uvTiling.y + uvOffset.y);
			normals[index] = Vector3.up;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uvs;
		mesh.triangles = new int[] { 0, 2, 3, 0, 3, 1 };
		if ((options & IDecalClipperOptions.OptionAddCustomColor) != 0)
		{
			mesh.colors32 = new Color32[] { this.customColor, this.customColor, this.customColor, this.customColor };
		}
		return mesh;
	}
}
