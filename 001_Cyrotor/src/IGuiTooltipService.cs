public interface IGuiTooltipService : Cyrotor.Unity.Gui.IGuiTooltipService, Cyrotor.Unity.Framework.IService
{
	/// <summary>
	/// Anchor and anchor mode are separate calls. Read them together so both describe the same
	/// cursor state.
	/// </summary>
	AgeTransform GetCursorTooltipAnchor();

	AgeTooltipAnchorMode GetCursorTooltipAnchorMode();

	/// <summary>
	/// Shows the tooltip of a class with its content and context (a cursor's tile), after the
	/// delay.
	/// </summary>
	void ShowTooltip(string tooltipClass, string content, object context, float delay, bool keepAnchor);
}
