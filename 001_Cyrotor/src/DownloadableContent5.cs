/*
 * Registers downloadable content number 5 with type Undefined and sharing SharedByServer and adds
 * no restrictions, so beyond its release date and description it only forwards constants to the
 * base constructor.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent5 : DownloadableContent
{
	internal const uint SteamAppId = 289130u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("WorldGenerationPresets");

	public DownloadableContent5() : base(5u, DownloadableContent5.ReadOnlyName, 289130u, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2015, 3, 18, 18, 0, 5);
	}

	public override string Description
	{
		get
		{
			return "World Generation Presets";
		}
	}
}
