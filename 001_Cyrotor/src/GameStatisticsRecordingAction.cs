/// <summary>
/// Requests to Start (0) or Stop (1) recording game statistics.
/// </summary>
public enum GameStatisticsRecordingAction
{
	Start,
	Stop
}
