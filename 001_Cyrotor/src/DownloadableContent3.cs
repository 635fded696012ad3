/*
 * Registers downloadable content number 3 with four single-name restrictions: a lobby faction
 * trait flagged Activated, plus in-game affinity, trait and unit design entries flagged only
 * Shared. Its base call passes the same type, flags and sharing mode as content 9, and its id
 * literal repeats SteamAppId.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent3 : DownloadableContent
{
	internal const uint SteamAppId = 297650u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("EndlessLegendEmperorPack");

	public DownloadableContent3() : base(3u, DownloadableContent3.ReadOnlyName, 297650u, DownloadableContentType.Exclusive, true, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2014, 9, 18, 18, 0, 3);
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionTrait, "FactionTraitFounderPack1", DownloadableContentAccessibility.Activated, false));
		// Unlike content 2, the in-game entries here leave out Activated.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "Geldirus", DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitFounderPack1", DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.UnitDesign, "UnitProfileDrakkensHero7", DownloadableContentAccessibility.Shared, false));
	}

	public override string Description
	{
		get
		{
			return "Emperor Pack (the Ice Wargs)";
		}
	}
}
