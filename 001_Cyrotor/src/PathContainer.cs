/*
 * Holds a list of waypoints with speed and turn-rate settings, and while selected in the editor
 * draws green lines joining consecutive waypoints.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class PathContainer : MonoBehaviour
{
	[SerializeField] public List<Waypoint> Waypoints;

	public float Speed;

	public float MaxTurnRate;

	void OnDrawGizmosSelected()
	{
		if (this.Waypoints == null)
		{
			return;
		}
		// Starting at 1 joins each waypoint to the one before it, so a list of fewer than two
		// draws nothing.
		for (int i = 1; i < this.Waypoints.Count; i++)
		{
			Gizmos.color = Color.green;
			// Positions are offset by the object's position only, not its rotation or scale.
			Gizmos.DrawLine(this.Waypoints[i].Position + this.transform.position, this.Waypoints[i - 1].Position + this.transform.position);
		}
	}
}
