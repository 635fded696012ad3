#region

using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;

#endregion

/// <summary>
///     Mono component facility attached on game object that represents a targetable encounter in the world.
/// </summary>
public class EncounterWorldCursorTarget : EntityWorldCursorTarget<WorldEncounter>
{
    #region Public Properties

    /// <summary>
    /// Encounters only expose their entity; all cursor behavior comes from the base class.
    /// </summary>
    public WorldEncounter WorldEncounter
    {
        get { return this.WorldEntity; }
    }
    #endregion
}
