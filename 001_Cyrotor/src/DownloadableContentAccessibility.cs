/*
 * Bit flags for content access: Available is Installed, Subscribed and Activated together, and
 * TemporarilyShared and TemporarilyGranted each add the Temporary bit.
 */
using System;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Serialization;

[Flags]
public enum DownloadableContentAccessibility
{
	None = 0,
	Installed = 1 << 0,
	Subscribed = 1 << 1,
	Activated = 1 << 2,
	Available = 1 | 2 | 4,
	Shared = 1 << 3,
	Granted = 1 << 4,
	Temporary = 1 << 5,
	TemporarilyShared = 8 | 32,
	TemporarilyGranted = 16 | 32,
}
