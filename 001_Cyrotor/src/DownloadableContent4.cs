/*
 * Registers downloadable content number 4 as an Addon with sharing None and adds no restrictions;
 * content 7 passes the same base arguments apart from its number and name.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent4 : DownloadableContent
{
	internal const uint SteamAppId = 289130u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("ShadesOfAlterationPack");

	public DownloadableContent4() : base(4u, DownloadableContent4.ReadOnlyName, 289130u, DownloadableContentType.Addon, false, DownloadableContentSharing.None, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2014, 10, 31, 18, 0, 4);
	}

	public override string Description
	{
		get
		{
			return "Shades of Alteration (Halloween)";
		}
	}
}
