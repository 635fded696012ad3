using Cyrotor.Unity.Game;

/// <summary>
/// Interface to implement for all the game entities expected to have their sight altered based on their current state.
/// </summary>
public interface ISharedSightEntity : IWorldPositionable
{
    /// <summary>
    /// Is the entity sharing its exploration context with others 
    /// </summary>
    bool SharedExploration { get; }

    /// <summary>
    /// Is the shared sight active.
    /// </summary>
    bool SharedSightActive { get; }

    /// <summary>
    /// Bits corresponding to empire on which the entity broadcast its sight.
    /// </summary>
    short SharedSightBitsMask { get; }

    /// <summary>
    /// Should the system update sight bits broadcasting.
    /// </summary>
    bool SharedSightDirty { get; set; }

    /// <summary>
    /// Altitude of the sight
    /// </summary>
    int SharedSightHeight { get; }

    /// <summary>
    /// Broadcasted sight range.
    /// </summary>
    int SharedSightRange { get; }
}
