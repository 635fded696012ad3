using Cyrotor.Unity.Gui;

public interface IGuiService : Cyrotor.Unity.Gui.IGuiService, Cyrotor.Unity.Framework.IService
{
	IGuiSimulationParser GuiSimulationParser { get; }

	/// <summary>
	/// The result is a bool, so callers should check it rather than assume the cursor changed.
	/// </summary>
	bool ChangeMouseCursor(Cyrotor.StaticString cursorName);

	/// <summary>
	/// Gives the symbol that stands for a name (a property, a resource) in the GUI's texts.
	/// </summary>
	string FormatSymbol(Cyrotor.StaticString symbolName);

	bool TryFormatSymbol(Cyrotor.StaticString symbolName, out string symbol, bool localize);
}
