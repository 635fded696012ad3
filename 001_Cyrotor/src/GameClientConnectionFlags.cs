/*
 * Connection bit flags; PendingConnection is bit 0x1 and the four download-game steps use bits
 * 0x10 to 0x80.
 */
using System;
using Cyrotor.Unity.Framework;

[Flags]
public enum GameClientConnectionFlags
{
	Zero = 0,
	PendingConnection = 0x1,
	DownloadGameRequestReceived = 0x10,
	DownloadGameRequestAcknowledged = 0x20,
	DownloadGameRequestResponded = 0x40,
	DownloadGameRequestComplete = 0x80,
}
