using System;
using Cyrotor;

/// <summary>
/// Content pack 12, which comes with a trailer that the runtime plays to its owners. It has no
/// store id of its own here.
/// </summary>
public class DownloadableContent12 : DownloadableContent
{
	internal const uint SteamAppId = uint.MaxValue;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DownloadableContent12");

	public DownloadableContent12() : base(12u, DownloadableContent12.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.None, false, string.Empty)
	{
	}

	public override string Description
	{
		get
		{
			return "Content pack 12";
		}
	}
}
