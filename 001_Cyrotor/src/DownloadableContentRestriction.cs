/// <summary>
/// Content that a pack restricts: it is accessible when the pack has any of the required
/// accessibility flags (or, when inverted, when it has none). A mapping restriction names the
/// content that replaces the original.
/// </summary>
public class DownloadableContentRestriction
{
	public DownloadableContentRestriction(DownloadableContentRestrictionCategory category, string contentId, DownloadableContentAccessibility requiredAccessibility, bool inverted) : this(category, contentId, null, requiredAccessibility, inverted)
	{
	}

	public DownloadableContentRestriction(DownloadableContentRestrictionCategory category, string contentId, string replacement, DownloadableContentAccessibility requiredAccessibility, bool inverted)
	{
		this.Category = category;
		this.ContentId = contentId;
		this.Replacement = replacement;
		this.RequiredAccessibility = requiredAccessibility;
		this.Inverted = inverted;
	}

	public DownloadableContentRestrictionCategory Category { get; private set; }

	/// <summary>
	/// The restricted content; a '*' stands for any one path segment.
	/// </summary>
	public string ContentId { get; private set; }

	public string Replacement { get; private set; }

	public DownloadableContentAccessibility RequiredAccessibility { get; private set; }

	public bool Inverted { get; private set; }

	public bool Matches(DownloadableContentRestrictionCategory category, string contentId)
	{
		if (category != this.Category || contentId == null)
		{
			return false;
		}

		string[] pattern = this.ContentId.Split('/');
		string[] segments = contentId.Split('/');
		if (pattern.Length != segments.Length)
		{
			return false;
		}

		for (int index = 0; index < pattern.Length; index++)
		{
			if (pattern[index] != "*" && pattern[index] != segments[index])
			{
				return false;
			}
		}

		return true;
	}

	public bool IsAccessible(DownloadableContentAccessibility accessibility)
	{
		return ((accessibility & this.RequiredAccessibility) != DownloadableContentAccessibility.None) != this.Inverted;
	}
}
