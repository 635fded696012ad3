/*
 * Registers downloadable content number 2: the constructor passes fixed identity values to the
 * base class, then fills the inherited restriction list. Lobby faction and affinity entries carry
 * only Activated, while the in-game faction, affinity and prefab mapping entries combine Activated
 * with Shared. Every mapping pairs a prefab path with the same path plus a "^prt" suffix.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent2 : DownloadableContent
{
	/// <summary>
	/// Name handed to the base constructor. The faction and affinity fields below hold the same
	/// strings that the restrictions spell out as literals, so a rename must change both.
	/// </summary>
	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("DungeonOfTheEndlessCrystalPack");

	internal static readonly Cyrotor.StaticString FactionAffinityName = new Cyrotor.StaticString("AffinityMezari");

	internal static readonly Cyrotor.StaticString FactionName = new Cyrotor.StaticString("FactionMezari");

	/// <summary>
	/// Same value as the application id literal in the constructor, which does not read this
	/// constant, so the two must be changed together.
	/// </summary>
	internal const uint SteamAppId = 289130u;

	public DownloadableContent2() : base(2u, DownloadableContent2.ReadOnlyName, 289130u, DownloadableContentType.Personal, true, DownloadableContentSharing.SharedByClient, false, string.Empty)
	{
		// Its seconds component equals the content number 2, as in each content class here.
		this.ReleaseDate = new DateTime(2014, 9, 18, 18, 0, 2);
		// Faction restrictions take a second faction name after the first, while the affinity ones
		// take a single name.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFaction, "FactionMezari", "FactionVaulters", DownloadableContentAccessibility.Activated, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.LobbyFactionAffinity, "AffinityMezari", DownloadableContentAccessibility.Activated, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Faction, "FactionMezari", "FactionVaulters", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.FactionAffinity, "AffinityMezari", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Seven mapping entries follow, six unit bodies and one sailing ship, all with identical
		// flags.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariDawnOfficer", "Prefabs/Armies/UnitBodyMezariDawnOfficer^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariHeroA", "Prefabs/Armies/UnitBodyMezariHeroA^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariMarine", "Prefabs/Armies/UnitBodyMezariMarine^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariMilitia", "Prefabs/Armies/UnitBodyMezariMilitia^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariSettler", "Prefabs/Armies/UnitBodyMezariSettler^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyMezariTitan", "Prefabs/Armies/UnitBodyMezariTitan^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/SailingShips/SailingShipMezari", "Prefabs/Armies/SailingShips/SailingShipMezari^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
	}

	public override string Description
	{
		get
		{
			return "Dungeon of the Endless Founder Pack (the Mezari)";
		}
	}
}
