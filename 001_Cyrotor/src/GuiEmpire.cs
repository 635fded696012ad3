/// <summary>
/// An empire as the GUI shows it: its name in its colour, and its faction.
/// </summary>
public class GuiEmpire
{
	public GuiEmpire(Empire empire)
	{
		this.Empire = empire;
		this.GuiFaction = new GuiFaction(empire.Faction);
	}

	public Empire Empire { get; private set; }

	public GuiFaction GuiFaction { get; private set; }

	public UnityEngine.Color Color
	{
		get
		{
			return this.Empire.Color;
		}
	}

	/// <summary>
	/// Gives the empire's logo of that size: its faction's image. Every observer sees the same.
	/// </summary>
	public UnityEngine.Texture2D GetImageTexture(Cyrotor.StaticString size, Empire observer)
	{
		return this.GuiFaction.GetImageTexture(size, false);
	}

	/// <summary>
	/// Gives the empire's name in its colour ("#RRGGBB#Name#REVERT#"). Every observer sees the same
	/// name and colour here, and the flag changes nothing.
	/// </summary>
	public string GetColorizedLocalizedName(Empire observer, bool option)
	{
		return this.Empire.Colorize(this.Empire.LocalizedName);
	}

	/// <summary>
	/// Gives the empire's coloured name followed by its faction's name in brackets.
	/// </summary>
	public string GetColorizedLocalizedNameAndFaction(Empire observer, bool option)
	{
		return this.GetColorizedLocalizedName(observer, option) + " (" + ((this.Empire.Faction == null) ? string.Empty : this.Empire.Faction.LocalizedName) + ")";
	}
}
