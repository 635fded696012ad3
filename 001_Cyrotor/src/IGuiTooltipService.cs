public interface IGuiTooltipService : Cyrotor.Unity.Gui.IGuiTooltipService, Cyrotor.Unity.Framework.IService
{
	/// <summary>
	/// Anchor and anchor mode are separate calls. Read them together so both describe the same
	/// cursor state.
	/// </summary>
	AgeTransform GetCursorTooltipAnchor();

	AgeTooltipAnchorMode GetCursorTooltipAnchorMode();
}
