/// <summary>
/// Weighted and Default share value 0, so TechnologyEraNumber is 1.
/// </summary>
public enum DroplistSelector
{
	Weighted = 0,
	Default = 0,
	TechnologyEraNumber,
	GlobalTechnologyEraNumber,
	GlobalQuestRank,
	NumberOfPastSeasons,
	NumberOfWinters,
	SeasonIntensityNumber
}
