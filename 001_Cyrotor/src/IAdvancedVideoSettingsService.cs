/*
 * Service contract exposing advanced video options. Each attribute binds a property to an option
 * entry with a display priority and a latent flag.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Options;

public
interface IAdvancedVideoSettingsService : IService
{
    [OptionTypePostProcessingQualityLevelDropList("PostProcessingQualityLevel", Priority = 13, Latent = false)]
    string PostProcessingQualityLevel { get; set; }

    /// <summary>
    /// Read-only index counterpart of the quality level string, with no option attribute of its
    /// own.
    /// </summary>
    int PostProcessingQualityLevelIndex { get; }

    [OptionTypeWorldGeometryTypeDefinitionDropList("WorldGeometryType", Priority = 14, Latent = false)]
    string WorldGeometryType { get; set; }

    /// <summary>
    /// Only this option sets Latent = true; the other three set false.
    /// </summary>
    [OptionTypeToggle("ActivateDepthOfField", Priority = 20, Latent = true)]
    bool ActivateDepthOfField { get; set; }

    [OptionTypeToggle("ActivateEnhancedAnimation", Priority = 30, Latent = false)]
    bool ActivateEnhancedAnimation { get; set; }
}
