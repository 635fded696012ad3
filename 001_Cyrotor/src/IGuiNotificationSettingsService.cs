/*
 * Holds one on/off setting per notification kind, each a bool property with a getter and a setter,
 * exposed as a framework service. Every property carries an OptionTypeToggle attribute whose
 * string is exactly the property's own name, so the option key and the member name match. Some
 * properties also carry OptionTypeConstrained. The interface gives no bodies or default values, so
 * storage, defaults and change handling come from whichever class implements it.
 */
using Cyrotor.Unity.Options;

/// <summary>
/// All 81 toggles share one shape: a bool with get and set, plus an OptionTypeToggle key equal to
/// the name. On 32 of them, OptionTypeConstrained follows the toggle attribute. C# ignores
/// attribute order, so this matches IGuiSettingsService, which puts OptionTypeConstrained first.
/// </summary>
public interface IGuiNotificationSettingsService : Cyrotor.Unity.Framework.IService
{
	/// <summary>
	/// The key is written as a string literal rather than taken with nameof, so renaming a property
	/// leaves its old key in place unless the string is edited by hand as well.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationAIAttitudeFeedbackReceived")]
	bool AutoPopupNotificationAIAttitudeFeedbackReceived { get; set; }
	/// <summary>
	/// AltarOfAuriga is the first toggle here to add OptionTypeConstrained, which takes no
	/// arguments. The toggle attributes in this interface set neither Priority nor Latent, unlike
	/// the ones in IGuiSettingsService.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationAltarOfAuriga")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationAltarOfAuriga { get; set; }
	[OptionTypeToggle("AutoPopupNotificationArmyDrowned")]
	bool AutoPopupNotificationArmyDrowned { get; set; }
	[OptionTypeToggle("AutoPopupNotificationArmyHit")]
	bool AutoPopupNotificationArmyHit { get; set; }
	[OptionTypeToggle("AutoPopupNotificationAssimilationLost")]
	bool AutoPopupNotificationAssimilationLost { get; set; }
	/// <summary>
	/// The list is mostly alphabetical but not strictly: BailiffWarning comes before BailiffReport,
	/// FactionPresentation follows DownloadableContentPresentation, and EmpirePlanImminent comes
	/// before EmpireDefeat.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationBailiffWarning")]
	bool AutoPopupNotificationBailiffWarning { get; set; }
	[OptionTypeToggle("AutoPopupNotificationBailiffReport")]
	bool AutoPopupNotificationBailiffReport { get; set; }
	[OptionTypeToggle("AutoPopupNotificationBoosterEnded")]
	bool AutoPopupNotificationBoosterEnded { get; set; }
	[OptionTypeToggle("AutoPopupNotificationBoosterUnused")]
	bool AutoPopupNotificationBoosterUnused { get; set; }
	[OptionTypeToggle("AutoPopupNotificationCamouflagedArmyDetected")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationCamouflagedArmyDetected { get; set; }
	[OptionTypeToggle("AutoPopupNotificationCityCaptured")]
	bool AutoPopupNotificationCityCaptured { get; set; }
	[OptionTypeToggle("AutoPopupNotificationCityIdle")]
	bool AutoPopupNotificationCityIdle { get; set; }
	[OptionTypeToggle("AutoPopupNotificationCityRazed")]
	bool AutoPopupNotificationCityRazed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationCityStarvation")]
	bool AutoPopupNotificationCityStarvation { get; set; }
	[OptionTypeToggle("AutoPopupNotificationConstructionEnded")]
	bool AutoPopupNotificationConstructionEnded { get; set; }
	[OptionTypeToggle("AutoPopupNotificationConstructionStopped")]
	bool AutoPopupNotificationConstructionStopped { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDiplomaticContractStateChange")]
	bool AutoPopupNotificationDiplomaticContractStateChange { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDiplomaticRelationStateChange")]
	bool AutoPopupNotificationDiplomaticRelationStateChange { get; set; }
	/// <summary>
	/// All three DismantleDevice toggles (Started, Succeed, Suffered) are constrained. So are the
	/// Pillage trio further down and the DismantleCreepingNode trio at the end.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationDismantleDeviceStarted")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleDeviceStarted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDismantleDeviceSucceed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleDeviceSucceed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDismantleDeviceSuffered")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleDeviceSuffered { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDownloadableContentPresentation")]
	bool AutoPopupNotificationDownloadableContentPresentation { get; set; }
	[OptionTypeToggle("AutoPopupNotificationFactionPresentation")]
	bool AutoPopupNotificationFactionPresentation { get; set; }
	[OptionTypeToggle("AutoPopupNotificationEmpirePlanImminent")]
	bool AutoPopupNotificationEmpirePlanImminent { get; set; }
	[OptionTypeToggle("AutoPopupNotificationEmpireDefeat")]
	bool AutoPopupNotificationEmpireDefeat { get; set; }
	[OptionTypeToggle("AutoPopupNotificationEncounter")]
	bool AutoPopupNotificationEncounter { get; set; }
	/// <summary>
	/// FirstColossusCreated is constrained, while the Encounter and HeroAvailable toggles on either
	/// side of it are not.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationFirstColossusCreated")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationFirstColossusCreated { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroAvailable")]
	bool AutoPopupNotificationHeroAvailable { get; set; }
	/// <summary>
	/// HeroExfiltrated and HeroInfiltrated are constrained, while the other hero toggles, such as
	/// HeroInjured, HeroRecovered, HeroLevelUp and HeroUnassigned, are not.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationHeroExfiltrated")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationHeroExfiltrated { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroInfiltrated")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationHeroInfiltrated { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroInjured")]
	bool AutoPopupNotificationHeroInjured { get; set; }
	/// <summary>
	/// The two Prisoner toggles sit inside the run of Hero toggles rather than in their
	/// alphabetical place, and neither is constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationPrisonerCaptured")]
	bool AutoPopupNotificationPrisonerCaptured { get; set; }
	[OptionTypeToggle("AutoPopupNotificationPrisonerReleased")]
	bool AutoPopupNotificationPrisonerReleased { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroRecovered")]
	bool AutoPopupNotificationHeroRecovered { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroLevelUp")]
	bool AutoPopupNotificationHeroLevelUp { get; set; }
	[OptionTypeToggle("AutoPopupNotificationHeroUnassigned")]
	bool AutoPopupNotificationHeroUnassigned { get; set; }
	[OptionTypeToggle("AutoPopupNotificationInteractionComplete")]
	bool AutoPopupNotificationInteractionComplete { get; set; }
	/// <summary>
	/// The three infiltration toggles after InteractionComplete (InfiltratedHeroesRevealed,
	/// InfiltrationActionResult, InfiltrationLevelProgress) are all constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationInfiltratedHeroesRevealed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationInfiltratedHeroesRevealed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationInfiltrationActionResult")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationInfiltrationActionResult { get; set; }
	[OptionTypeToggle("AutoPopupNotificationInfiltrationLevelProgress")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationInfiltrationLevelProgress { get; set; }
	/// <summary>
	/// MajorFactionDiscovery and MinorFactionDiscovery are separate keys and neither is
	/// constrained. FomoriansEncountered, placed right after MajorFactionDiscovery, is constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationMajorFactionDiscovery")]
	bool AutoPopupNotificationMajorFactionDiscovery { get; set; }
	[OptionTypeToggle("AutoPopupNotificationFomoriansEncountered")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationFomoriansEncountered { get; set; }
	[OptionTypeToggle("AutoPopupNotificationMedalCompleted")]
	bool AutoPopupNotificationMedalCompleted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationMedalFailed")]
	bool AutoPopupNotificationMedalFailed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationMinorFactionDiscovery")]
	bool AutoPopupNotificationMinorFactionDiscovery { get; set; }
	/// <summary>
	/// NewEra and NewEraGlobal are two distinct options with distinct keys, and neither is
	/// constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationNewEra")]
	bool AutoPopupNotificationNewEra { get; set; }
	[OptionTypeToggle("AutoPopupNotificationNewEraGlobal")]
	bool AutoPopupNotificationNewEraGlobal { get; set; }
	/// <summary>
	/// PillageStarted, PillageSucceed and PillageSuffered follow the same Started/Succeed/Suffered
	/// naming and the same constraint as the DismantleDevice trio.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationPillageStarted")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationPillageStarted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationPillageSucceed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationPillageSucceed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationPillageSuffered")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationPillageSuffered { get; set; }
	/// <summary>
	/// PillarEnded and PillarUnused mirror BoosterEnded and BoosterUnused in their naming, and none
	/// of these four toggles is constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationPillarEnded")]
	bool AutoPopupNotificationPillarEnded { get; set; }
	[OptionTypeToggle("AutoPopupNotificationPillarUnused")]
	bool AutoPopupNotificationPillarUnused { get; set; }
	[OptionTypeToggle("AutoPopupNotificationPopulationModified")]
	bool AutoPopupNotificationPopulationModified { get; set; }
	[OptionTypeToggle("AutoPopupNotificationQuest")]
	bool AutoPopupNotificationQuest { get; set; }
	/// <summary>
	/// Quest is unconstrained, but QuestWorldEvent and RegionalBuildingDestroyed after it carry
	/// OptionTypeConstrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationQuestWorldEvent")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationQuestWorldEvent { get; set; }
	[OptionTypeToggle("AutoPopupNotificationRegionalBuildingDestroyed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationRegionalBuildingDestroyed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationResourceTypeLuxuryDiscovered")]
	bool AutoPopupNotificationResourceTypeLuxuryDiscovered { get; set; }
	[OptionTypeToggle("AutoPopupNotificationResourceTypeStrategicDiscovered")]
	bool AutoPopupNotificationResourceTypeStrategicDiscovered { get; set; }
	/// <summary>
	/// Both RoundUpEnd toggles, one for the initiator and one for the target, are constrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationRoundUpEndInitiator")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationRoundUpEndInitiator { get; set; }
	[OptionTypeToggle("AutoPopupNotificationRoundUpEndTarget")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationRoundUpEndTarget { get; set; }
	/// <summary>
	/// From SeasonChange through WinterImmunityBidRefund, eight toggles in a row have no
	/// OptionTypeConstrained.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationSeasonChange")]
	bool AutoPopupNotificationSeasonChange { get; set; }
	[OptionTypeToggle("AutoPopupNotificationTechnologyEnded")]
	bool AutoPopupNotificationTechnologyEnded { get; set; }
	[OptionTypeToggle("AutoPopupNotificationUnitLevelUp")]
	bool AutoPopupNotificationUnitLevelUp { get; set; }
	[OptionTypeToggle("AutoPopupNotificationVictoryConditionAlert")]
	bool AutoPopupNotificationVictoryConditionAlert { get; set; }
	[OptionTypeToggle("AutoPopupNotificationVillageConverted")]
	bool AutoPopupNotificationVillageConverted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationVillageDissent")]
	bool AutoPopupNotificationVillageDissent { get; set; }
	[OptionTypeToggle("AutoPopupNotificationVillageUnitSpawned")]
	bool AutoPopupNotificationVillageUnitSpawned { get; set; }
	[OptionTypeToggle("AutoPopupNotificationWinterImmunityBidRefund")]
	bool AutoPopupNotificationWinterImmunityBidRefund { get; set; }
	/// <summary>
	/// From Wonder to the end of the interface, every toggle is constrained, thirteen in all.
	/// Alphabetical order stops here, and the later entries are grouped in related pairs and trios
	/// instead.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationWonder")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationWonder { get; set; }
	[OptionTypeToggle("AutoPopupNotificationFirstOceanicRegionControlled")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationFirstOceanicRegionControlled { get; set; }
	[OptionTypeToggle("AutoPopupNotificationFacilityRevealed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationFacilityRevealed { get; set; }
	/// <summary>
	/// WeatherControlStarted and WeatherControlEnded are separate keys, as are BlackSpotUsed and
	/// BlackSpotRemoved below, so each start/end pair has two switches, not one.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationWeatherControlStarted")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationWeatherControlStarted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationWeatherControlEnded")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationWeatherControlEnded { get; set; }
	[OptionTypeToggle("AutoPopupNotificationBlackSpotUsed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationBlackSpotUsed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationBlackSpotRemoved")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationBlackSpotRemoved { get; set; }
	/// <summary>
	/// The three Kaiju toggles give the first announcement, spawning and taming each their own key.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationFirstKaijuAnnouncement")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationFirstKaijuAnnouncement { get; set; }
	[OptionTypeToggle("AutoPopupNotificationKaijuSpawned")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationKaijuSpawned { get; set; }
	[OptionTypeToggle("AutoPopupNotificationKaijuTamed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationKaijuTamed { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDismantleCreepingNodeStarted")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleCreepingNodeStarted { get; set; }
	[OptionTypeToggle("AutoPopupNotificationDismantleCreepingNodeSucceed")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleCreepingNodeSucceed { get; set; }
	/// <summary>
	/// A new toggle takes one attribute, or two if it should be constrained, with the key string
	/// matching the new property name.
	/// </summary>
	[OptionTypeToggle("AutoPopupNotificationDismantleCreepingNodeSuffered")]
	[OptionTypeConstrained]
	bool AutoPopupNotificationDismantleCreepingNodeSuffered { get; set; }
}
