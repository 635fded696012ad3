using UnityEngine;

/// <summary>
/// Outlines a city's camp around its camp district.
/// </summary>
public class CampBoundaryController : MonoBehaviour
{
	public Camp Camp { get; private set; }

	public void Initialize(Camp camp)
	{
		this.Camp = camp;
	}

	public void Release()
	{
		this.Camp = null;
	}
}
