/*
 * Declares a WorldPatchDecal subtype with no members of its own.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using UnityEngine;

public class WorldPatchDecalDistrict : WorldPatchDecal
{
}
