/*
 * Registers content number 6 under a name and description marked deprecated, with type Undefined,
 * sharing None and no restrictions. Its application id is uint.MaxValue, the same value that
 * SteamAppId spells out in decimal.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent6 : DownloadableContent
{
	internal const uint SteamAppId = 4294967295u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("[DEPRECATED] ReplicantsPack");

	public DownloadableContent6() : base(6u, DownloadableContent6.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.None, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2015, 6, 30, 18, 0, 6);
	}

	public override string Description
	{
		get
		{
			return "[DEPRECATED] Content 6";
		}
	}
}
