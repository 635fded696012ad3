/*
 * Contract that builds a decal mesh projected onto a world patch, with a custom color and
 * unloading.
 */
using UnityEngine;

public
interface IDecalClipper
{
    void Unload();

    void SetCustomColor(Color customColor);

    Mesh Decal(WorldPatch worldPatch, float pushDistance, Matrix4x4 projectionMatrix, Vector2 uvTiling, Vector2 uvOffset, float maximumAngle, int pickMask, int options);
}
