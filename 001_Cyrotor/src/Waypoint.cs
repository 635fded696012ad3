/*
 * A serializable holder for one Vector3 position, used as an entry in PathContainer's waypoint
 * list.
 */
using System;

using UnityEngine;

[Serializable]
public class Waypoint
{
	[SerializeField] public Vector3 Position;
}
