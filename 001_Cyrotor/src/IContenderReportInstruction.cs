/*
 * Report instruction that also names its contender by GUID.
 */
using Cyrotor;

public
interface IContenderReportInstruction : IReportInstruction
{
    GameEntityGUID ContenderGUID { get; }
}
