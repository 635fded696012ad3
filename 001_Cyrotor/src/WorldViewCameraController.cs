using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// The camera of the world view: the scene's camera, through which the GUI places what it shows
/// over the world. It brings a tile into sight as its view centres on it.
/// </summary>
public class WorldViewCameraController : IWorldViewCameraController
{
	private readonly WorldView worldView;

	public WorldViewCameraController(WorldView worldView, Camera camera)
	{
		this.worldView = worldView;
		this.Camera = camera;
	}

	public Camera Camera { get; private set; }

	/// <summary>
	/// The view centres on the tile (a tile is no world entity: it has no cursor target to
	/// select); the camera does not travel, so it is there at once.
	/// </summary>
	public void FocusCameraAt(WorldPosition worldPosition, bool instant, bool select)
	{
		this.worldView.SelectAndCenter(worldPosition, select);
	}
}
