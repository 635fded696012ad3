/*
 * Save option flags; MemoryOnly is 768, so it includes the Memory bit.
 */
using System;

[Flags]
public enum GameSaveOptions
{
	None,
	AutoSave,
	QuickSave,
	Incremental = 16,
	Memory = 256,
	MemoryOnly = 512 | 256,
	Threaded = 4096,
	Closed = 65536,
}
