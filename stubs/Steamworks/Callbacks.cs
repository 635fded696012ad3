// Stand-in for the payloads of Steam's callbacks; the stand-in raises none of them.
namespace Cyrotor.Interop.Steamworks
{
    /// <summary>A lobby list request's answer.</summary>
    public struct RequestLobbyList
    {
    }

    /// <summary>A failed connection to the Steam servers.</summary>
    public struct SteamServerConnectFailure
    {
    }

    /// <summary>A connection to the Steam servers.</summary>
    public struct SteamServersConnected
    {
    }

    /// <summary>A lost connection to the Steam servers.</summary>
    public struct SteamServersDisconnected
    {
    }

    /// <summary>Steam is shutting down.</summary>
    public struct SteamShutdown
    {
    }

    /// <summary>A workshop item's creation.</summary>
    public struct CreateItem
    {
    }

    /// <summary>A workshop item's download.</summary>
    public struct DownloadItemResult
    {
    }
}
