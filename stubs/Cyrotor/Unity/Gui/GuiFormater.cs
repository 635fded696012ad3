// Framework replacement: Cyrotor.Unity.Gui.GuiFormater, which writes the numbers that the GUI
// shows: as a percentage, shortened (thousands as "k", millions as "M"), with their sign, and
// with at most a number of decimals (trailing zeros dropped).
namespace Cyrotor.Unity.Gui
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Writes the GUI's numbers.
    /// </summary>
    public static class GuiFormater
    {
        public static string FormatGui(float value, bool percent = false, bool shorten = false, bool showSign = false, int decimals = 1)
        {
            string suffix = string.Empty;
            if (percent)
            {
                value *= 100f;
                suffix = "%";
            }
            else if (shorten && Math.Abs(value) >= 1000000f)
            {
                value /= 1000000f;
                suffix = "M";
            }
            else if (shorten && Math.Abs(value) >= 1000f)
            {
                value /= 1000f;
                suffix = "k";
            }

            decimals = Math.Max(0, decimals);
            string text = Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString(decimals > 0 ? "0." + new string('#', decimals) : "0", CultureInfo.InvariantCulture);
            if (showSign && value > 0f)
            {
                text = "+" + text;
            }

            return text + suffix;
        }
    }
}
