using UnityEngine;

/// <summary>
/// A toggle that filters a list by empire; with no empire, it shows them all.
/// </summary>
public class EmpireFilterToggle : MonoBehaviour
{
	public Empire Empire { get; set; }
}
