namespace Cyrotor.Unity.Steam
{
    using System;

    /// <summary>
    /// Steam shutdown event arguments.
    /// </summary>
    public class SteamShutdownEventArgs : EventArgs
    {
    }
}
