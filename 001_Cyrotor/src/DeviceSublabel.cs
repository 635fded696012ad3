using UnityEngine;

/// <summary>
/// The details under a terraforming device's label: it follows the device that its label binds.
/// </summary>
public class DeviceSublabel : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public TerraformDevice Device { get; private set; }

	public void Bind(TerraformDevice device, IGuiService guiService)
	{
		this.Device = device;
	}

	public void Unbind()
	{
		this.Device = null;
	}

	/// <summary>
	/// A sublabel with no device stays hidden.
	/// </summary>
	public void RefreshContent()
	{
		this.AgeTransform.Visible = this.Device != null;
	}
}
