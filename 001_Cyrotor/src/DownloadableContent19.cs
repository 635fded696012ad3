using System;
using Cyrotor;

/// <summary>
/// Content pack 19, which brings the map boosts. It has no store id of its own here.
/// </summary>
public class DownloadableContent19 : DownloadableContent
{
	internal const uint SteamAppId = uint.MaxValue;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DownloadableContent19");

	public DownloadableContent19() : base(19u, DownloadableContent19.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
	}

	public override string Description
	{
		get
		{
			return "Content pack 19";
		}
	}
}
