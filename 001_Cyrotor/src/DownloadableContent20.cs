/*
 * Registers downloadable content number 20 with twenty restrictions in three groups. The first
 * five are lobby entries flagged only Shared, the next five repeat those names as in-game faction,
 * affinity and trait entries flagged Activated and Shared, and the last ten are prefab mappings.
 * Unlike the other content classes, its base call passes true as the seventh argument and
 * "FactionMimics" as the last argument instead of an empty string. TagKaijuMonster is declared for
 * other code and is not read in this class.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent20 : DownloadableContent
{
	/// <summary>
	/// Repeated as a literal in the base call below, so the two must be kept equal by hand.
	/// </summary>
	internal const uint SteamAppId = 988450u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("MimicsPack");

	internal static readonly Cyrotor.StaticString TagKaijuMonster = new Cyrotor.StaticString("KaijuMonster");

	/// <summary>
	/// The first argument matches the number in the class name and the third repeats SteamAppId;
	/// all the others are constants.
	/// </summary>
	public DownloadableContent20() : base(20u, DownloadableContent20.ReadOnlyName, 988450u, DownloadableContentType.Exclusive, true, DownloadableContentSharing.SharedByServer, true, "FactionMimics")
	{
		// The seconds component is 20, matching the content number, which is the same pattern each
		// content class here follows.
		this.ReleaseDate = new DateTime(2019, 1, 23, 18, 0, 20);
		// These lobby entries carry Shared alone, whereas the lobby entries of content 2 and 3
		// carry Activated alone.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFaction, "FactionMimics", DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionAffinity, "AffinityMimics", DownloadableContentAccessibility.Shared, false));
		// The three trait names appear in both the lobby group and the in-game group, so adding a
		// trait means adding an entry to each group.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionTrait, "FactionTraitMimics1", DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionTrait, "FactionTraitMimics2", DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionTrait, "FactionTraitMimicsHeatWave", DownloadableContentAccessibility.Shared, false));
		// In-game counterparts of the lobby entries above, this time flagged Activated and Shared.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "FactionMimics", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityMimics", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMimics1", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMimics2", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionTrait, "FactionTraitMimicsHeatWave", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Ten mappings: militia, settler, three numbered units, three heroes, then a sailing ship
		// and a flag ship, each target being the source path plus "^prt".
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsMilitia", "Prefabs/Armies/UnitBodyMimicsMilitia^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsSettler", "Prefabs/Armies/UnitBodyMimicsSettler^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsUnit1", "Prefabs/Armies/UnitBodyMimicsUnit1^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsUnit2", "Prefabs/Armies/UnitBodyMimicsUnit2^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsUnit3", "Prefabs/Armies/UnitBodyMimicsUnit3^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsHeroA", "Prefabs/Armies/UnitBodyMimicsHeroA^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsHeroB", "Prefabs/Armies/UnitBodyMimicsHeroB^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMimicsHeroC", "Prefabs/Armies/UnitBodyMimicsHeroC^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// The two ship mappings use the SailingShips subfolder for both source and target.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/SailingShips/SailingShipMimics", "Prefabs/Armies/SailingShips/SailingShipMimics^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/SailingShips/FlagShipMimics", "Prefabs/Armies/SailingShips/FlagShipMimics^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
	}

	public override string Description
	{
		get
		{
			return "Mimics";
		}
	}
}
