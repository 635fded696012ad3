/*
 * Shows an empire's stock of one resource. Bind sets the empire and SetContent sets the resource,
 * in either order. RefreshContent then sums the stock, writes it to the label and hides the item
 * when the sum is not positive.
 */
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// An empire's stock of one resource: the sum of the stocks where the resource's definition keeps
/// them. A resource the empire has none of is hidden.
/// </summary>
public class ResourceGuiStock : MonoBehaviour
{
	public AgePrimitiveLabel ValueLabel;

	public Empire Empire { get; private set; }

	public ResourceDefinition ResourceDefinition { get; private set; }

	public bool Hidden { get; private set; }

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void Bind(Empire empire)
	{
		this.Empire = empire;
	}

	public void Unbind()
	{
		this.Empire = null;
	}

	public void SetContent(ResourceDefinition resourceDefinition)
	{
		this.ResourceDefinition = resourceDefinition;
	}

	public void UnsetContent()
	{
		this.ResourceDefinition = null;
	}

	public void RefreshContent()
	{
		float stock = 0f;
		// Without an empire, a resource or its locations, the sum stays at 0 and the item hides.
		if (this.Empire != null && this.ResourceDefinition != null && this.ResourceDefinition.ResourceLocationDefinitions != null)
		{
			DepartmentOfTheTreasury departmentOfTheTreasury = this.Empire.GetAgency<DepartmentOfTheTreasury>();
			foreach (ResourceLocationDefinition location in this.ResourceDefinition.ResourceLocationDefinitions)
			{
				// Each location's path is followed from the empire's simulation object, and every
				// object it reaches adds its stock value when the treasury finds one: two cities
				// holding 3 and 4 show 7.
				foreach (SimulationObject simulationObject in location.LocationPath.GetValidatedObjects(this.Empire.SimulationObject, Cyrotor.Path.PathNavigatorSemantic.Default))
				{
					float value;
					if (departmentOfTheTreasury.TryGetResourceStockValue(simulationObject, location.ResourceStockPropertyName, out value, true))
					{
						stock += value;
					}
				}
			}
		}
		// A sum of zero or below hides the item, so a negative stock hides it too.
		this.Hidden = stock <= 0f;
		this.AgeTransform.Visible = !this.Hidden;
		this.ValueLabel.Text = GuiFormater.FormatGui(stock, false, true, false, 1);
	}
}
