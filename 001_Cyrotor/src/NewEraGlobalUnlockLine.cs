using UnityEngine;

/// <summary>
/// A line of the table of a global era's unlocks: the unlock's name and icon.
/// </summary>
public class NewEraGlobalUnlockLine : MonoBehaviour
{
	public AgePrimitiveLabel UnlockName;

	public AgePrimitiveImage UnlockIcon;
}
