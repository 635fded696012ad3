using System;

/// <summary>
/// The latency to the server, measured again.
/// </summary>
public class LatencyRefreshedEventArgs : EventArgs
{
}
