using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The layer service of a world view technique: the layers that show over the world, made the
/// first time they are asked for, by type (and by name). Every layer shows at each zoom, so a
/// layer fades in at the frame after it is made; the zoom and camera settings are the technique's
/// scene data.
/// </summary>
public class LayerManager : WorldViewTechniqueAncillary, ILayerService
{
	private readonly List<Layer> layers = new List<Layer>();

	private readonly Dictionary<string, Layer> namedLayers = new Dictionary<string, Layer>();

	/// <summary>
	/// The de-zoom (0, nearest, to 1, farthest) the camera stands at, at most the trimmed maximum.
	/// </summary>
	private float normalizedDeZoom;

	private float maximumNormalizedDeZoom = 1f;

	public float AngleAtMaximalElevation { get; set; }

	public float AngleAtMinimalElevation { get; set; }

	public float MaxAzimutDeltaAtMaximalElevation { get; set; }

	public float MaxAzimutDeltaAtMinimalElevation { get; set; }

	public AnimationCurve CameraElevationCurve { get; set; }

	public AnimationCurve CameraOrientationCurve { get; set; }

	public AnimationCurve CameraAzimutCurve { get; set; }

	public AnimationCurve CameraSpeedCurve { get; set; }

	public float DeltaAzimut { get; set; }

	public int MaximalHorizontalTilePerScreen { get; set; }

	public int MinimalHorizontalTilePerScreen { get; set; }

	public float ZoomGap { get; set; }

	public float ZoomSmoothSpeed { get; set; }

	public float ZoomSpeedFactor { get; set; }

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<ILayerService>(this);
	}

	public Layer GetLayer<T>() where T : Layer
	{
		Layer layer = this.layers.FirstOrDefault((Layer item) => item is T);
		if (layer == null)
		{
			layer = Activator.CreateInstance<T>();
			this.layers.Add(layer);
		}
		return layer;
	}

	public Layer GetLayer<T>(string layerName) where T : Layer
	{
		Layer layer;
		if (!this.namedLayers.TryGetValue(layerName, out layer))
		{
			layer = Activator.CreateInstance<T>();
			this.namedLayers.Add(layerName, layer);
			this.layers.Add(layer);
		}
		return layer;
	}

	public void UpdateZoomDescriptors(float normalizedDeZoom)
	{
		this.normalizedDeZoom = Mathf.Clamp(normalizedDeZoom, 0f, this.maximumNormalizedDeZoom);
	}

	public void TrimZoomDescriptors(float maximumNormalizedDeZoom)
	{
		this.maximumNormalizedDeZoom = Mathf.Clamp01(maximumNormalizedDeZoom);
		this.UpdateZoomDescriptors(this.normalizedDeZoom);
	}

	/// <summary>
	/// The layers fade out when the technique goes.
	/// </summary>
	public override void Unload()
	{
		foreach (Layer layer in this.layers.Where((Layer item) => item.IsFadedIn))
		{
			layer.FadeOut();
		}
		this.layers.Clear();
		this.namedLayers.Clear();
		base.Unload();
	}

	private void Update()
	{
		foreach (Layer layer in this.layers.Where((Layer item) => !item.IsFadedIn).ToArray())
		{
			layer.FadeIn();
		}
	}
}
