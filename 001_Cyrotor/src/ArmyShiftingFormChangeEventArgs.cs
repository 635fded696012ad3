/*
 * Event data for an army's form shift, flagging whether the shift was forced.
 */
using System;

public class ArmyShiftingFormChangeEventArgs : EventArgs
{
	public bool IsForceShift { get; set; }

	public ArmyShiftingFormChangeEventArgs(bool isForceShift)
	{
		IsForceShift = isForceShift;
	}
}
