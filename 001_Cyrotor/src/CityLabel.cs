using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// The label over a city on the world map: its name in its owner's colour, on a pin line down to
/// the city's centre.
/// </summary>
public class CityLabel : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgePrimitiveLabel CityName;

	public AgePrimitiveImage PinLine;

	public City City { get; private set; }

	public float Height
	{
		get
		{
			return this.AgeTransform.Height;
		}
	}

	public float LeftOffset
	{
		get
		{
			return this.AgeTransform.Width * 0.5f;
		}
	}

	public void Bind(City city, IGuiPanelHelper guiPanelHelper)
	{
		this.City = city;
	}

	public void Unbind()
	{
		this.City = null;
	}

	public void RefreshContent()
	{
		if (this.City != null)
		{
			this.CityName.Text = this.City.Empire.Colorize(this.City.LocalizedName);
		}
	}
}
