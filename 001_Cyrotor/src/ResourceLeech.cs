using UnityEngine;

/// <summary>
/// A resource that a creeping node draws for its empire: the resource's name and the amount per
/// turn.
/// </summary>
public class ResourceLeech : MonoBehaviour
{
	public AgePrimitiveLabel ResourceName;

	public AgePrimitiveLabel ResourceValue;

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void RefreshContent(ResourceDefinition resourceDefinition, float value, Empire empire)
	{
		this.ResourceName.Text = resourceDefinition.Name;
		this.ResourceValue.Text = GuiFormater.FormatGui(value);
	}
}
