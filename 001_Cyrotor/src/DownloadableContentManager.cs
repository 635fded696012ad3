/*
 * Keeps the catalogue of content packs and answers which packs are accessible and whether a
 * content id is allowed. BindServices must finish before any query: it waits for the Steam
 * service, builds one instance of each concrete pack class, and only then registers the manager.
 * Until then the catalogue is empty and every name reads as None. GetAccessibility merges the
 * flags the session added with the flags read from Steam on each call. The add, remove and Is*
 * methods all go through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Steam;

/// <summary>
/// The DLC service: the catalogue of every DownloadableContent class, with each pack's
/// accessibility. Installed and Subscribed come from Steam; an owned pack (both) is Activated,
/// and an activated pack that is shared is Shared. Other flags are added by the session.
/// </summary>
public class DownloadableContentManager : Manager, IService, IDownloadableContentService
{
	/// <summary>
	/// Keyed by each pack's Name. Dictionary.Add throws if two pack classes share a name.
	/// </summary>
	private readonly Dictionary<StaticString, DownloadableContent> downloadableContents = new Dictionary<StaticString, DownloadableContent>();

	/// <summary>
	/// Kept apart from the Steam flags, so removing a flag here never hides a flag that Steam
	/// reports.
	/// </summary>
	private readonly Dictionary<StaticString, DownloadableContentAccessibility> addedAccessibilities = new Dictionary<StaticString, DownloadableContentAccessibility>();

	public override IEnumerator BindServices()
	{
		yield return base.BindServices();
		base.SetLastError(0, "Waiting for service dependencies...");
		// The empty callback only makes the yield wait until the Steam service is bound.
		yield return base.BindService<ISteamService>(delegate(ISteamService service)
		{
		});
		// Only concrete subclasses in this assembly are found. Each needs a parameterless
		// constructor for Activator.CreateInstance.
		IEnumerable<Type> types = typeof(DownloadableContent).Assembly.GetTypes().Where((Type type) => type.IsSubclassOf(typeof(DownloadableContent)) && !type.IsAbstract);
		foreach (Type type in types)
		{
			DownloadableContent downloadableContent = (DownloadableContent)Activator.CreateInstance(type);
			this.downloadableContents.Add(downloadableContent.Name, downloadableContent);
		}

		Services.AddService<IDownloadableContentService>(this);
	}

	public DownloadableContentAccessibility AddAccessibility(StaticString name, DownloadableContentAccessibility flags)
	{
		DownloadableContentAccessibility added;
		// When the name has no entry, TryGetValue leaves added at the enum's default, so the first
		// add simply stores flags.
		this.addedAccessibilities.TryGetValue(name, out added);
		this.addedAccessibilities[name] = added | flags;
		return this.GetAccessibility(name);
	}

	public DownloadableContentAccessibility RemoveAccessibility(StaticString name, DownloadableContentAccessibility flags)
	{
		DownloadableContentAccessibility added;
		this.addedAccessibilities.TryGetValue(name, out added);
		// Clears only bits the session added. After AddAccessibility(n, Installed) then
		// RemoveAccessibility(n, Installed), Installed still shows if Steam reports it.
		this.addedAccessibilities[name] = added & ~flags;
		return this.GetAccessibility(name);
	}

	public DownloadableContentAccessibility GetAccessibility(StaticString name)
	{
		DownloadableContent downloadableContent;
		if (!this.downloadableContents.TryGetValue(name, out downloadableContent))
		{
			// Flags added for a name outside the catalogue are ignored here.
			return DownloadableContentAccessibility.None;
		}

		DownloadableContentAccessibility accessibility;
		// Starts from the session's flags, and the Steam-derived bits are ORed on top.
		this.addedAccessibilities.TryGetValue(name, out accessibility);
		if (downloadableContent.IsInstalled)
		{
			accessibility |= DownloadableContentAccessibility.Installed;
		}

		if (downloadableContent.IsSubscribed)
		{
			accessibility |= DownloadableContentAccessibility.Subscribed;
		}

		// Only Steam's ownership activates a pack: flags that the session added do not.
		if (downloadableContent.IsInstalled && downloadableContent.IsSubscribed)
		{
			accessibility |= DownloadableContentAccessibility.Activated;
			if (downloadableContent.Sharing != DownloadableContentSharing.None)
			{
				// A pack whose Sharing is None, such as pack 12, never gains Shared from Steam
				// ownership.
				accessibility |= DownloadableContentAccessibility.Shared;
			}
		}

		return accessibility;
	}

	public bool IsInstalled(StaticString name)
	{
		// Tests the merged flags, so an Installed bit added by the session also counts.
		return (this.GetAccessibility(name) & DownloadableContentAccessibility.Installed) != DownloadableContentAccessibility.None;
	}

	public bool IsShared(StaticString name)
	{
		return (this.GetAccessibility(name) & DownloadableContentAccessibility.Shared) != DownloadableContentAccessibility.None;
	}

	public bool IsSubscribed(StaticString name)
	{
		return (this.GetAccessibility(name) & DownloadableContentAccessibility.Subscribed) != DownloadableContentAccessibility.None;
	}

	public bool TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory category, string contentId, out bool result)
	{
		string replacement;
		return this.TryCheckAgainstRestrictions(category, contentId, out result, out replacement);
	}

	/// <summary>
	/// Finds the pack restriction on the content; the content is allowed when its pack is
	/// accessible as the restriction requires, and is then replaced by the restriction's
	/// replacement, if any.
	/// </summary>
	public bool TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory category, string contentId, out bool result, out string replacement)
	{
		foreach (DownloadableContent downloadableContent in this.downloadableContents.Values)
		{
			// The first pack, in dictionary order, whose restrictions match the content decides.
			// Within that pack, the first matching restriction is used.
			DownloadableContentRestriction restriction = downloadableContent.Restrictions.FirstOrDefault((DownloadableContentRestriction item) => item.Matches(category, contentId));
			if (restriction != null)
			{
				result = restriction.IsAccessible(this.GetAccessibility(downloadableContent.Name));
				// A refused content keeps its own id as the replacement.
				replacement = (result && restriction.Replacement != null) ? restriction.Replacement : contentId;
				return true;
			}
		}

		// With no matching restriction the content is allowed, and the false return says no
		// restriction was found.
		result = true;
		replacement = contentId;
		return false;
	}

	public bool TryGetValue(StaticString name, out DownloadableContent downloadableContent)
	{
		return this.downloadableContents.TryGetValue(name, out downloadableContent);
	}

	public IEnumerator<DownloadableContent> GetEnumerator()
	{
		return this.downloadableContents.Values.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
