/*
 * Tries to get a Texture2D for an icon at a named size.
 */
using Cyrotor;
using UnityEngine;

public interface IImageFeatureProvider
{
	bool TryGetTextureFromIcon(StaticString size, out Texture2D texture);
}
