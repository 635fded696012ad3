/*
 * Enumerable service contract for downloadable content looked up by name. It tracks accessibility
 * flags and installed, shared and subscribed states, and checks content ids against restriction
 * categories.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;

public
interface IDownloadableContentService : IService, IEnumerable<DownloadableContent>
{
    /// <summary>
    /// Adding and removing accessibility both take flags and return a
    /// DownloadableContentAccessibility value.
    /// </summary>
    DownloadableContentAccessibility AddAccessibility(StaticString name, DownloadableContentAccessibility flags);

    bool IsInstalled(StaticString name);

    bool IsShared(StaticString name);

    bool IsSubscribed(StaticString name);

    DownloadableContentAccessibility RemoveAccessibility(StaticString name, DownloadableContentAccessibility flags);

    DownloadableContentAccessibility GetAccessibility(StaticString name);

    /// <summary>
    /// The return value and the out result are separate bools. The second overload also outputs a
    /// replacement string.
    /// </summary>
    bool TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory category, string contentId, out bool result);

    bool TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory category, string contentId, out bool result, out string replacement);

    bool TryGetValue(StaticString name, out DownloadableContent downloadableContent);
}
