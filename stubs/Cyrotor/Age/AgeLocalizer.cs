// Framework replacement: the GUI toolkit's localizer (global namespace), which turns the GUI's
// keys into text through the localization service.
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Localization;

/// <summary>
/// Turns "%Key" texts into their localized text; with no localization service, or no text for
/// the key, the key stays.
/// </summary>
public class AgeLocalizer
{
    private static readonly AgeLocalizer instance = new AgeLocalizer();

    public static AgeLocalizer Instance
    {
        get
        {
            return AgeLocalizer.instance;
        }
    }

    public string LocalizeString(string text)
    {
        if (string.IsNullOrEmpty(text) || text[0] != '%')
        {
            return text;
        }

        ILocalizationService localizationService = Services.GetService<ILocalizationService>();
        return localizationService == null ? text : localizationService.Localize(text, text);
    }
}
