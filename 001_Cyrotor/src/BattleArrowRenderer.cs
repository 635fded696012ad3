using UnityEngine;

/// <summary>
/// Draws an arrow between two points in the world, in a colour fading from its start to its end;
/// nothing is drawn.
/// </summary>
public class BattleArrowRenderer : MonoBehaviour
{
	public Color StartColor = Color.white;

	public Color EndColor = Color.white;

	public Vector3 StartPos;

	public Vector3 EndPos;

	public bool Hide;
}
