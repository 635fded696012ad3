using Cyrotor.Unity.Framework;

/// <summary>
/// The weather of the world's tiles, and what it does to the armies on them.
/// </summary>
public interface IWeatherService : IService
{
	void UpdateWeatherEffectsOnArmyWorldPositionChange(Army army, WorldPosition lastPosition, WorldPosition newPosition);
}
