/// <summary>
/// How a spline walker goes along its curve: to its end once, over again from its start, or back
/// and forth.
/// </summary>
public enum SplineWalkerMode
{
	Once,
	Loop,
	PingPong
}
