namespace Cyrotor.Unity.Steam
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Messaging;

    /// <summary>
    /// Represents a Steam networking proxy used to communicate with a peer
    /// </summary>
    [Diagnostics.Tag("Steam")]
    public class SteamNetworkingProxy
    {
        #region Constants

        /// <summary>
        /// Whether the steam networking has authority to host a game.
        /// </summary>
        public const bool RoleAuthority = true;

        /// <summary>
        /// Packed messages larger than MaxPacketSize, which is 1,048,576 bytes, are split. Each
        /// chunk is 24,576 bytes below that limit, which leaves room for the chunk message's own
        /// framing.
        /// </summary>
        private const int MaxPacketSize = 1048576;
        private const int MaxChunkSize = 1024000;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SteamNetworkingProxy"/> class.
        /// </summary>
        /// <param name="steamNetworking">The steam networking to use.</param>
        /// <param name="role">The role of this proxy.</param>
        public SteamNetworkingProxy(SteamNetworking steamNetworking, bool role)
        {
            this.Role = role;
            this.SteamNetworking = steamNetworking;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The role of this proxy : authority or client.
        /// </summary>
        public bool Role { get; private set; }

        /// <summary>
        /// Gets the <see cref="SteamNetworking"/> reference.
        /// </summary>
        internal SteamNetworking SteamNetworking { get; private set; }

        /// <summary>
        /// These fields are overwritten by every call, including the recursive chunk sends. Copying
        /// out of bytes therefore finishes before any chunk is sent.
        /// </summary>
        private byte[] bytes;
        private GCHandle handle;

        /// <summary>
        /// Filled and fully drained within a single oversized send.
        /// </summary>
        private readonly Queue<ChunkDataMessage> messageQueue = new Queue<ChunkDataMessage>();
        #endregion

        #region Public methods

        /// <summary>
        /// Closes the p2 p session with user.
        /// </summary>
        /// <param name="steamID">The steam identifier.</param>
        public void CloseP2PSessionWithUser(SteamID steamID)
        {
            this.SteamNetworking.CloseP2PSessionWithUser((ulong)steamID);
        }

        /// <summary>
        /// Sends a message.
        /// </summary>
        /// <param name="steamIDRemote">The destination to send the message to.</param>
        /// <param name="message">The message.</param>
        /// <param name="sendMode">The method to use to send the message.</param>
        public bool SendP2PMessage(SteamID steamIDRemote, Message message, SteamNetworking.EP2PSend sendMode = SteamNetworking.EP2PSend.k_EP2PSendReliable)
        {
            if(this.SteamNetworking == null)
            {
                throw new InvalidOperationException("The steam networking is null.");
            }
            bool result = false;

            this.handle = new GCHandle();
            this.bytes = message.Pack();
            
            // Messages at or under the limit are sent in one packet from a pinned array.
            if(this.bytes.Length <= MaxPacketSize)
            {
                try
                {
                    this.handle = GCHandle.Alloc(this.bytes, GCHandleType.Pinned);
                    result = this.SteamNetworking.SendP2PPacket((ulong)steamIDRemote, this.handle.AddrOfPinnedObject(), (uint)this.bytes.Length, sendMode, 0);
                    Diagnostics.Assert(result, "[SteamNetworkingProxy] SendP2PMessage failed.");
                }
                catch(Exception exception)
                {
                    throw exception;
                }
                finally
                {
                    // The pin is released whether the send succeeded, failed or threw.
                    this.handle.Free();
                }
            }
            else
            {
                Diagnostics.Assert( !(message is ChunkDataMessage), "Cannot breakdown a ChunckData message.");
                // The header carries the original ID and total length, which the receiver uses to
                // look up the class and verify the reassembly.
                var header = new ChunkHeaderMessage(message.ID, this.bytes.Length);
                int currentIndex = 0;
                int loopSafe = 0;

                // For example, a 2,500,000-byte payload gives chunks of 1,024,000, 1,024,000 and
                // 452,000 bytes.
                while(currentIndex < this.bytes.Length && loopSafe++ <= 1000)
                {
                    int chunkSize = this.bytes.Length - currentIndex;
                    if(chunkSize > MaxChunkSize)
                    {
                        chunkSize = MaxChunkSize;
                    }
                    var newChunk = new ChunkDataMessage(chunkSize);
                    Array.Copy(this.bytes, currentIndex, newChunk.Binary, 0, chunkSize);
                    this.messageQueue.Enqueue(newChunk);

                    header.ChunkGuids.Add(newChunk.Guid);

                    currentIndex += chunkSize;
                }

                Diagnostics.Assert(loopSafe < 1000, "[SteamNetworkingManager] 1000+ loop iterations. Something went wrong...");

                // The operator &= does not short-circuit, so every chunk and the header are still
                // sent after a failure. The result is true only if all sends succeeded.
                result = true;
                while(this.messageQueue.Count > 0)
                {
                    ChunkDataMessage next = this.messageQueue.Dequeue();
                    Diagnostics.Log("[Chunk] SEND> " + next);
                    result &= this.SendP2PMessage(steamIDRemote, next, sendMode);
                }
                
                Diagnostics.Log("[Chunk] SEND> " + header);
                // The header goes last, because the receiver rebuilds only when the header arrives
                // and expects its chunks to be pending already.
                result &= this.SendP2PMessage(steamIDRemote, header, sendMode);
            }
            return result;
        }
        #endregion
    }
}
