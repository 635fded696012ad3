using Cyrotor.Unity.Gui;

public interface IGuiService : Cyrotor.Unity.Gui.IGuiService, Cyrotor.Unity.Framework.IService
{
	IGuiSimulationParser GuiSimulationParser { get; }

	/// <summary>
	/// The result is a bool, so callers should check it rather than assume the cursor changed.
	/// </summary>
	bool ChangeMouseCursor(Cyrotor.StaticString cursorName);
}
