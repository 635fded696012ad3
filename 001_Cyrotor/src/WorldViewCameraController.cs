using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// The camera of the world view: the scene's camera, through which the GUI places what it shows
/// over the world.
/// </summary>
public class WorldViewCameraController : ICameraController
{
	public WorldViewCameraController(Camera camera)
	{
		this.Camera = camera;
	}

	public Camera Camera { get; private set; }
}
