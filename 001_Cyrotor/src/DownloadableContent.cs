using System;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Interop.Steamworks;

/// <summary>
/// A content pack of the catalogue; whether it is installed and subscribed comes from Steam.
/// </summary>
public abstract class DownloadableContent
{
	private readonly List<DownloadableContentRestriction> restrictions = new List<DownloadableContentRestriction>();

	/// <summary>
	/// The number names the pack (DownloadableContent&lt;number&gt;); the store id is the Steam app
	/// that owning the pack means owning. A pack may bring one faction of its own.
	/// </summary>
	protected DownloadableContent(uint number, StaticString name, uint steamAppId, DownloadableContentType type, bool isPurchasable, DownloadableContentSharing sharing, bool hasExclusiveFaction, string exclusiveFactionName)
	{
		this.Number = number;
		this.Name = name;
		this.SteamAppId = steamAppId;
		this.Type = type;
		this.IsPurchasable = isPurchasable;
		this.Sharing = sharing;
		this.HasExclusiveFaction = hasExclusiveFaction;
		this.ExclusiveFactionName = exclusiveFactionName;
	}

	public uint Number { get; private set; }

	public StaticString Name { get; private set; }

	public uint SteamAppId { get; private set; }

	public DownloadableContentType Type { get; private set; }

	public bool IsPurchasable { get; private set; }

	public DownloadableContentSharing Sharing { get; private set; }

	public bool HasExclusiveFaction { get; private set; }

	public string ExclusiveFactionName { get; private set; }

	public DateTime ReleaseDate { get; protected set; }

	public List<DownloadableContentRestriction> Restrictions
	{
		get
		{
			return this.restrictions;
		}
	}

	public abstract string Description { get; }

	public virtual bool IsInstalled
	{
		get
		{
			return SteamAPI.SteamApps != null && SteamAPI.SteamApps.BIsDlcInstalled(this.SteamAppId);
		}
	}

	public virtual bool IsSubscribed
	{
		get
		{
			return SteamAPI.SteamApps != null && SteamAPI.SteamApps.BIsSubscribedApp(this.SteamAppId);
		}
	}
}
