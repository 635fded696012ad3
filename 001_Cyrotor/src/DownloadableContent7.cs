/*
 * Registers downloadable content number 7 as an Addon with sharing None and no restrictions,
 * passing the same base arguments as content 4 apart from its number and name.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent7 : DownloadableContent
{
	internal const uint SteamAppId = 289130u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("VisionsOfTheUnseenPack");

	public DownloadableContent7() : base(7u, DownloadableContent7.ReadOnlyName, 289130u, DownloadableContentType.Addon, false, DownloadableContentSharing.None, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2014, 12, 25, 18, 0, 7);
	}

	public override string Description
	{
		get
		{
			return "Visions of the Unseen (the Eyeless Ones)";
		}
	}
}
