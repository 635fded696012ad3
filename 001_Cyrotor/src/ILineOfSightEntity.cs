/// <summary>
/// Describes an entity with a world position that takes part in line of sight: owning empire,
/// infiltration bits, fog handling, vision height and ranges, and active and dirty flags.
/// </summary>
public interface ILineOfSightEntity : IWorldPositionable
{
	Empire Empire { get; }

	int EmpireInfiltrationBits { get; }

	bool IgnoreFog { get; }

	bool LineOfSightActive { get; set; }

	LineOfSightData LineOfSightData { get; set; }

	bool LineOfSightDirty { get; set; }

	int LineOfSightVisionHeight { get; }

	int LineOfSightDetectionRange { get; }

	int LineOfSightVisionRange { get; }

	VisibilityController.VisibilityAccessibility VisibilityAccessibilityLevel { get; }
}
