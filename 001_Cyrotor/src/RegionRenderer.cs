using System.Collections.Generic;

/// <summary>
/// Draws the regions' colours from a texture with a pixel per region and per fortress; nothing is
/// drawn.
/// </summary>
public class RegionRenderer : WorldViewTechniqueAncillary
{
	private readonly List<Fortress> fortresses = new List<Fortress>();

	/// <summary>
	/// Gets the pixel of the fortress: a fortress gets the next one the first time it is asked.
	/// </summary>
	public int GetFortressPixelIndex(Fortress fortress)
	{
		if (!this.fortresses.Contains(fortress))
		{
			this.fortresses.Add(fortress);
		}
		return this.fortresses.IndexOf(fortress);
	}
}
