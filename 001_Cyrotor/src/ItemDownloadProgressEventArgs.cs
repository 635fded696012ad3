/*
 * Carries one published file's download progress as event data; all three values are set in the
 * constructor and cannot be changed from outside.
 */
using System;

public class ItemDownloadProgressEventArgs : EventArgs
{
	public ulong BytesDownloaded { get; private set; }

	public ulong BytesTotal { get; private set; }

	public ulong PublishedFileId { get; private set; }

	public ItemDownloadProgressEventArgs(ulong publishedFileId, ulong bytesDownloaded, ulong bytesTotal)
	{
		this.PublishedFileId = publishedFileId;
		this.BytesDownloaded = bytesDownloaded;
		this.BytesTotal = bytesTotal;
	}
}
