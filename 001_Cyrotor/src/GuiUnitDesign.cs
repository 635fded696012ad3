using Cyrotor.Unity.Gui;

/// <summary>
/// A unit design as the GUI shows it.
/// </summary>
public static class GuiUnitDesign
{
	/// <summary>
	/// Gives the design's title, cut to fit the label's width.
	/// </summary>
	public static string GetTruncatedTitle(UnitDesign unitDesign, AgePrimitiveLabel label)
	{
		string title;
		AgeUtils.TruncateString(AgeLocalizer.Instance.LocalizeString(unitDesign.LocalizedName), label, out title, '.');
		return title;
	}
}
