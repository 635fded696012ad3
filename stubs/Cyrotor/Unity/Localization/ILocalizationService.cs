// Framework replacement: Cyrotor.Unity.Localization's service, which turns keys into text.
namespace Cyrotor.Unity.Localization
{
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Turns localization keys into text.
    /// </summary>
    public interface ILocalizationService : IService
    {
        /// <summary>
        /// Gets the text of a key, or the default text when the key has none.
        /// </summary>
        string Localize(string key, string defaultValue);
    }
}
