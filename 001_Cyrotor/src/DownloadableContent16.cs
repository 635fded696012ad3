using System;
using Cyrotor;

/// <summary>
/// Content pack 16, which brings seafaring units and transport ships. It has no store id of its
/// own here.
/// </summary>
public class DownloadableContent16 : DownloadableContent
{
	internal const uint SteamAppId = uint.MaxValue;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DownloadableContent16");

	internal static readonly Cyrotor.StaticString TagSeafaring = new Cyrotor.StaticString("Seafaring");

	internal static readonly Cyrotor.StaticString SeafaringUnit = new Cyrotor.StaticString("SeafaringUnit");

	internal static readonly Cyrotor.StaticString TransportShipUnit = new Cyrotor.StaticString("TransportShipUnit");

	public DownloadableContent16() : base(16u, DownloadableContent16.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
	}

	public override string Description
	{
		get
		{
			return "Content pack 16";
		}
	}
}
