/*
 * Holds references to a level entry's transform, background and rank label.
 */
using UnityEngine;
public class InfiltrationLevel : MonoBehaviour
{
	public AgeTransform AgeTransform;
	public AgePrimitiveImage Background;
	public AgePrimitiveLabel Rank;
}
