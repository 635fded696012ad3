using System.Globalization;

/// <summary>
/// Formats the numbers that the GUI shows.
/// </summary>
public static class GuiFormater
{
	public static string FormatGui(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string FormatGui(float value)
	{
		return GuiFormater.FormatGui(value, false, true, false, 1);
	}

	/// <summary>
	/// Formats a value with the given decimals: as a percentage of 1 (0.62 gives "62%"), with
	/// its trailing zeros dropped, with a plus sign when it is above zero. E.g. 2.50 with one
	/// decimal and the zeros dropped gives "2.5", and 3 gives "3".
	/// </summary>
	public static string FormatGui(float value, bool percent, bool dropTrailingZeros, bool showPlusSign, int decimals)
	{
		float shown = percent ? (value * 100f) : value;
		string text = shown.ToString(((decimals > 0) ? (dropTrailingZeros ? "0." + new string('#', decimals) : "F" + decimals) : "0"), CultureInfo.InvariantCulture);
		if (showPlusSign && shown > 0f)
		{
			text = "+" + text;
		}
		return percent ? (text + "%") : text;
	}
}
