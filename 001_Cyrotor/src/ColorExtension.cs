/*
 * Formats a color's red, green and blue channels as a six-digit uppercase hex string, wrapped in #
 * on both sides when includeSharp is set.
 */
using UnityEngine;

using Cyrotor;

public static class ColorExtension
{
	public static string GetAgeCompatibleColorCode(this Color color, bool includeSharp = false)
	{
		// The int cast truncates, so a channel of 0.5 gives 127, written as 7F.
		return string.Format((!includeSharp) ? "{0:X2}{1:X2}{2:X2}" : "#{0:X2}{1:X2}{2:X2}#", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
	}
}
