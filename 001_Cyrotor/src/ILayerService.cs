/*
 * Supplies camera zoom tuning: elevation angles, azimuth limits, animation curves, tile-per-screen
 * bounds and zoom speeds, plus layer lookup by type alone or by type and name.
 */
using Cyrotor.Unity.Framework;
using UnityEngine;

public interface ILayerService : IService
{
	float AngleAtMaximalElevation { get; }

	float AngleAtMinimalElevation { get; }

	float MaxAzimutDeltaAtMaximalElevation { get; }

	float MaxAzimutDeltaAtMinimalElevation { get; }

	AnimationCurve CameraElevationCurve { get; }

	AnimationCurve CameraOrientationCurve { get; }

	AnimationCurve CameraAzimutCurve { get; }

	AnimationCurve CameraSpeedCurve { get; }

	float DeltaAzimut { get; }

	int MaximalHorizontalTilePerScreen { get; }

	int MinimalHorizontalTilePerScreen { get; }

	float ZoomGap { get; }

	float ZoomSmoothSpeed { get; }

	float ZoomSpeedFactor { get; }

	Layer GetLayer<T>() where T : Layer;

	Layer GetLayer<T>(string layerName) where T : Layer;

	/// <summary>
	/// Both zoom-descriptor methods take normalized de-zoom values: the update takes the current
	/// one, the trim takes a maximum.
	/// </summary>
	void UpdateZoomDescriptors(float normalizedDeZoom);

	void TrimZoomDescriptors(float maximumNormalizedDeZoom);
}
