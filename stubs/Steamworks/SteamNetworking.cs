// Stand-in for Steam's peer-to-peer networking: packets travel between the peers of this process,
// each known by its SteamID.
namespace Cyrotor.Interop.Steamworks
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One peer's P2P endpoint; a packet sent to a SteamID lands in that peer's queue.
    /// </summary>
    public class SteamNetworking
    {
        /// <summary>
        /// The largest packet that Steam sends reliably.
        /// </summary>
        private const uint MaxReliablePacketSize = 1048576;

        private static readonly Dictionary<ulong, SteamNetworking> Peers = new Dictionary<ulong, SteamNetworking>();

        private readonly Queue<KeyValuePair<SteamID, byte[]>> packets = new Queue<KeyValuePair<SteamID, byte[]>>();

        /// <summary>
        /// Opens an endpoint for the given peer.
        /// </summary>
        public SteamNetworking(SteamID steamID)
        {
            this.SteamID = steamID;
            SteamNetworking.Peers[(ulong)steamID] = this;
        }

        public enum EP2PSend
        {
            k_EP2PSendUnreliable = 0,
            k_EP2PSendUnreliableNoDelay = 1,
            k_EP2PSendReliable = 2,
            k_EP2PSendReliableWithBuffering = 3,
        }

        public SteamID SteamID { get; private set; }

        public bool SendP2PPacket(ulong steamIDRemote, IntPtr data, uint length, EP2PSend sendMode, int channel)
        {
            SteamNetworking peer;
            if (length > SteamNetworking.MaxReliablePacketSize || !SteamNetworking.Peers.TryGetValue(steamIDRemote, out peer))
            {
                return false;
            }

            byte[] packet = new byte[length];
            Marshal.Copy(data, packet, 0, (int)length);
            peer.packets.Enqueue(new KeyValuePair<SteamID, byte[]>(this.SteamID, packet));
            return true;
        }

        public bool IsP2PPacketAvailable(ref uint length, int channel)
        {
            if (this.packets.Count == 0)
            {
                length = 0;
                return false;
            }

            length = (uint)this.packets.Peek().Value.Length;
            return true;
        }

        public bool ReadP2PPacket(ref GCHandle handle, uint bufferSize, out uint length, out SteamID steamIDRemote, int channel)
        {
            length = 0;
            steamIDRemote = default(SteamID);
            if (this.packets.Count == 0 || this.packets.Peek().Value.Length > bufferSize)
            {
                return false;
            }

            KeyValuePair<SteamID, byte[]> packet = this.packets.Dequeue();
            Marshal.Copy(packet.Value, 0, handle.AddrOfPinnedObject(), packet.Value.Length);
            length = (uint)packet.Value.Length;
            steamIDRemote = packet.Key;
            return true;
        }

        public bool CloseP2PSessionWithUser(ulong steamIDRemote)
        {
            return SteamNetworking.Peers.ContainsKey(steamIDRemote);
        }

        /// <summary>
        /// Closes this endpoint; packets sent to it are refused from now on.
        /// </summary>
        internal void Close()
        {
            SteamNetworking.Peers.Remove((ulong)this.SteamID);
        }
    }
}
