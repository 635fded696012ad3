using System;
using Cyrotor;

/// <summary>
/// Content pack 13, which brings frozen tiles and the units that walk on ice. It has no store id
/// of its own here.
/// </summary>
public class DownloadableContent13 : DownloadableContent
{
	internal const uint SteamAppId = uint.MaxValue;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DownloadableContent13");

	internal static readonly Cyrotor.StaticString FrozenTile = new Cyrotor.StaticString("FrozenTile");

	internal static readonly Cyrotor.StaticString MovementCapacityIceWalker = new Cyrotor.StaticString("MovementCapacityIceWalker");

	public DownloadableContent13() : base(13u, DownloadableContent13.ReadOnlyName, uint.MaxValue, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
	}

	public override string Description
	{
		get
		{
			return "Content pack 13";
		}
	}
}
