/*
 * Contract for objects that expose a GUI element.
 */
using Cyrotor.Unity.Gui;

public
interface IGuiEntity
{
    GuiElement Gui { get; }
}
