/*
 * Registers content number 9 with nine prefab mappings and no faction restrictions, all flagged
 * Activated and Shared. Four of them map colossus unit bodies to their own "^prt" paths. The other
 * five map wonder districts whose source paths use a "*" segment in place of the city folder, and
 * all five targets name the BrokenLords folder. TagColossus and TagSolitary are declared for other
 * code and are not read here.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.DownloadableContent;

public class DownloadableContent9 : DownloadableContent
{
	/// <summary>
	/// The base call repeats this value as a literal instead of reading the constant.
	/// </summary>
	internal const uint SteamAppId = 357360u;

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("WondersAndColossiPack");

	internal static readonly Cyrotor.StaticString TagColossus = new Cyrotor.StaticString("Colossus");

	internal static readonly Cyrotor.StaticString TagSolitary = new Cyrotor.StaticString("Solitary");

	/// <summary>
	/// Same type, flags and sharing mode as content 3, and like it, this call passes an empty final
	/// string.
	/// </summary>
	public DownloadableContent9() : base(9u, DownloadableContent9.ReadOnlyName, 357360u, DownloadableContentType.Exclusive, true, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2015, 4, 14, 18, 0, 9);
		// The four colossus entries differ only in the Air, Earth, Fire or Water ending of the
		// body name.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyColossusAir", "Prefabs/Armies/UnitBodyColossusAir^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyColossusEarth", "Prefabs/Armies/UnitBodyColossusEarth^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyColossusFire", "Prefabs/Armies/UnitBodyColossusFire^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Armies/UnitBodyColossusWater", "Prefabs/Armies/UnitBodyColossusWater^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		// Wonder numbers 01 to 05 each appear once. Adding another wonder means a new entry of the
		// same shape, with "*" in the source and BrokenLords in the target.
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Cities/*/District_Wonder_01", "Prefabs/Cities/BrokenLords/District_Wonder_01^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Cities/*/District_Wonder_02", "Prefabs/Cities/BrokenLords/District_Wonder_02^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Cities/*/District_Wonder_03", "Prefabs/Cities/BrokenLords/District_Wonder_03^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Cities/*/District_Wonder_04", "Prefabs/Cities/BrokenLords/District_Wonder_04^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.Mapping, "Prefabs/Cities/*/District_Wonder_05", "Prefabs/Cities/BrokenLords/District_Wonder_05^prt", DownloadableContentAccessibility.Activated | DownloadableContentAccessibility.Shared, false));
	}

	public override string Description
	{
		get
		{
			return "Guardians, Legendary Buildings and Deeds";
		}
	}
}
