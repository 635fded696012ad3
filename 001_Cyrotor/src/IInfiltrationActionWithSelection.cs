/*
 * Gives an infiltration action the Type of its modal panel.
 */
using System;

public interface IInfiltrationActionWithSelection
{
	Type ModalPanelType { get; set; }
}
