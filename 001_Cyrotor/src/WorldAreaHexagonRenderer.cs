using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Outlines an area of tiles in a colour: the outline's mesh is built from the tiles' hexagons,
/// around the centre tile where the renderer stands (nothing is drawn). Clearing its content
/// empties the area.
/// </summary>
public class WorldAreaHexagonRenderer : WorldPatchDependantBehaviour
{
	private readonly List<WorldPosition> worldArea = new List<WorldPosition>();

	public Color Color { get; private set; }

	public IList<WorldPosition> WorldArea
	{
		get
		{
			return this.worldArea.AsReadOnly();
		}
	}

	public bool Selected { get; private set; }

	public float AutokillAnimationDuration { get; private set; }

	public void SetColor(Color color)
	{
		this.Color = color;
	}

	/// <summary>
	/// Outlines the tiles, the mesh's vertices standing at the tiles' corners relative to the
	/// centre tile.
	/// </summary>
	public void SetWorldArea(IEnumerable<WorldPosition> worldPositions, WorldPosition centre, IGlobalPositionningService globalPositionningService)
	{
		this.worldArea.Clear();
		this.worldArea.AddRange(worldPositions);
		Vector3 origin = globalPositionningService.GetAbsoluteWorldPosition2D(centre);
		List<Vector3> vertices = new List<Vector3>();
		foreach (WorldPosition worldPosition in this.worldArea)
		{
			Vector3 tileCentre = globalPositionningService.GetAbsoluteWorldPosition2D(worldPosition) - origin;
			for (int corner = 0; corner < 6; corner++)
			{
				vertices.Add(tileCentre + Quaternion.AngleAxis(60f * corner, Vector3.up) * Vector3.forward);
			}
		}
		MeshFilter meshFilter = base.GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			Mesh mesh = new Mesh();
			mesh.vertices = vertices.ToArray();
			meshFilter.mesh = mesh;
		}
	}

	public void SetMaterialSelectionStatus(bool selected, bool resetTimer, bool animate)
	{
		this.Selected = selected;
	}

	/// <summary>
	/// Has the outline fade out over the duration when it is destroyed.
	/// </summary>
	public void SetOnDestroyLaunchAutokillAnimation(float duration)
	{
		this.AutokillAnimationDuration = duration;
	}

	public override void ClearContentASAP()
	{
		base.ClearContentASAP();
		this.worldArea.Clear();
	}
}
