using Cyrotor.Unity.View;

/// <summary>
/// The camera controller of the world view, which brings a tile into sight.
/// </summary>
public interface IWorldViewCameraController : ICameraController
{
	void FocusCameraAt(WorldPosition worldPosition, bool instant, bool select);
}
