/// <summary>
/// How the GUI writes the health of a battle unit.
/// </summary>
public static class BattleHealthStatus
{
	/// <summary>
	/// The marker of a change of health.
	/// </summary>
	public static class HealthVariationAnimation
	{
		/// <summary>
		/// Writes the change from one health to another with its sign: "-12", "+5".
		/// </summary>
		public static string FormatHealthVariation(float healthBefore, float healthAfter)
		{
			return GuiFormater.FormatGui(healthAfter - healthBefore, false, true, true, 1);
		}
	}
}
