/*
 * Exposes a list of unit report instructions and a method to report one more.
 */
using System.Collections.Generic;

public interface IInstructionContainer
{
	List<IUnitReportInstruction> ReportInstructions { get; }

	void ReportInstruction(IUnitReportInstruction instruction);
}
