using System;
using Cyrotor;

/// <summary>
/// Content pack 11, which brings espionage: spies that infiltrate foreign cities. It has no
/// store id of its own here.
/// </summary>
public class DownloadableContent11 : DownloadableContent
{
	internal const uint SteamAppId = uint.MaxValue;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DownloadableContent11");

	public DownloadableContent11() : base(11u, DownloadableContent11.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
	}

	public override string Description
	{
		get
		{
			return "Content pack 11";
		}
	}
}
