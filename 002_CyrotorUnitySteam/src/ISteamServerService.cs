namespace Cyrotor.Unity.Steam
{
    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Represents the Steam game server service.
    /// </summary>
    public interface ISteamServerService : IService
    {
    }
}
