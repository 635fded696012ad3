/*
 * Polls Steam peer-to-peer packets each frame, decodes them into registered message types and
 * raises MessageReceived for the client interface or GameServerMessageReceived for the game server
 * interface. Each packet is read into one reusable pinned buffer, and its first two bytes, read as
 * a big-endian short, select the message class from a map of IDs to types. ChunkDataMessage
 * packets are held in a pending list and raise no event. A later ChunkHeaderMessage reassembles
 * them in its GUID order into the inner message, which is then raised in place of the header.
 * BindServices must finish first: it sets the client networking interface that polling checks and
 * registers the two chunk types.
 */
namespace Cyrotor.Unity.Steam
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Runtime.InteropServices;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Messaging;

    using UnityEngine;

    /// <summary>
    /// Represents Steam networking manager
    /// </summary>
    [Diagnostics.Tag("Steam")]
    public class SteamNetworkingManager : Manager, IService, ISteamNetworkingService
    {
        #region Constants

        /// <summary>
        /// Default buffer size to receive messages.
        /// </summary>
        internal const uint ReceiveMessagesDefaultBufferSize = 1024;

        #endregion

        #region Fields

        /// <summary>
        /// When true, packets are polled in Update; otherwise, the default, in FixedUpdate. Only
        /// one of the two polls per frame.
        /// </summary>
        [SerializeField]
        private bool receivedMessagesOnUpdate = false;

        /// <summary>
        /// Reused for every packet and only ever grows. The handle keeps it pinned so ReadP2PPacket
        /// can write into it, and must be freed and re-taken whenever the array is replaced.
        /// </summary>
        private byte[] receiveMessagesBuffer;
        private GCHandle receiveMessagesBufferHandle;
        /// <summary>
        /// Filled by ReadP2PPacket for each packet and passed on to the event args.
        /// </summary>
        private SteamID steamIDRemote;
        /// <summary>
        /// Chunks wait here until a header naming their GUIDs arrives. Only
        /// RebuildMessageFromChunks removes them.
        /// </summary>
        private readonly List<ChunkDataMessage> pendingDataMessage = new List<ChunkDataMessage>();

        /// <summary>
        /// Keyed by the message's ID cast to int. An ID maps to one class at a time.
        /// </summary>
        private Dictionary<int, Type> registeredMessageClassesByMessageIDs = new Dictionary<int, Type>();

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with a 1024-byte pinned buffer. ReceiveMessages enlarges it when a packet is
        /// bigger.
        /// </summary>
        public SteamNetworkingManager()
        {
            this.receiveMessagesBuffer = new byte[ReceiveMessagesDefaultBufferSize];
            this.receiveMessagesBufferHandle = GCHandle.Alloc(this.receiveMessagesBuffer, GCHandleType.Pinned);
        }

        #endregion

        #region Events

        /// <summary>
        /// Signals a message has been received.
        /// </summary>
        public event EventHandler<SteamNetworkingMessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Signals a message for the game server has been received.
        /// </summary>
        public event EventHandler<SteamNetworkingMessageReceivedEventArgs> GameServerMessageReceived;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="SteamService"/>.
        /// </summary>
        protected ISteamService SteamService { get; private set; }

        /// <summary>
        /// Gets the <see cref="SteamServerService"/>.
        /// </summary>
        protected ISteamServerService SteamServerService { get; private set; }

        /// <summary>
        /// Gets the <see cref="SteamNetworking"/>.
        /// </summary>
        protected SteamNetworking SteamNetworking { get; private set; }

        /// <summary>
        /// Gets the <see cref="SteamNetworking"/> for the game server.
        /// </summary>
        protected SteamNetworking SteamGameServerNetworking { get; private set; }

        #endregion

        #region IService implementation

        /// <summary>
        /// Binds this instance.
        /// </summary>
        /// <returns>A coroutine.</returns>
        /// <remarks>All <see cref="IService"/> dependencies should be bound here.</remarks>
        public override IEnumerator BindServices()
        {
            // Base bindings run first so that this manager's own setup sees them completed.
            yield return base.BindServices();

            this.SetLastError(0, "Waiting for service dependencies...");

            // Each BindService coroutine yields until the service is available. Both services are
            // bound before the Steam interfaces are read.
            yield return this.BindService<ISteamService>((service) => { this.SteamService = service; });
            yield return this.BindService<ISteamServerService>((service) => { this.SteamServerService = service; });

            this.SteamNetworking = SteamAPI.SteamNetworking;
            this.SteamGameServerNetworking = SteamAPI.SteamGameServerNetworking;

            // Automatically register the buit-in messages.
            this.RegisterMessageClass<ChunkHeaderMessage>();
            // Registering the chunk types here lets oversized transfers be decoded without callers
            // registering them.
            this.RegisterMessageClass<ChunkDataMessage>();

            // Published only after dependencies and built-in messages are in place.
            Services.AddService<ISteamNetworkingService>(this);
        }

        #endregion

        #region Messages

        /// <summary>
        /// Register a new message class.
        /// </summary>
        /// <typeparam name="T">The message type to register</typeparam>
        public void RegisterMessageClass<T>() where T : Cyrotor.Unity.Messaging.Message, new()
        {
            // The Type overload instantiates T once just to read its ID.
            this.RegisterMessageClass(typeof(T));
        }

        /// <summary>
        /// Unregister a message class.
        /// </summary>
        /// <typeparam name="T">The message type to unregister</typeparam>
        public void UnregisterMessageClass<T>()
            where T : Cyrotor.Unity.Messaging.Message, new()
        {
            // Removal is by the ID of a fresh instance of T.
            this.UnregisterMessageClass(typeof(T));
        }

        #endregion

        #region MonoBehaviour implementation

        /// <summary>
        /// FixedUpdate is called once per Unity physics frame.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (!this.receivedMessagesOnUpdate)
            {
                this.UpdateReceivedMessages();
            }
        }

        /// <summary>
        /// Update is called once per frame.
        /// </summary>
        protected virtual void Update()
        {
            if (this.receivedMessagesOnUpdate)
            {
                this.UpdateReceivedMessages();
            }
        }

        /// <summary>
        /// OnDestroy is called when the component is destroyed
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Releases the pin on the current buffer. Without this it would stay pinned in memory.
            this.receiveMessagesBufferHandle.Free();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Processes a received message.
        /// </summary>
        /// <param name="bytes">The buffer.</param>
        /// <param name="length">The length of the buffer.</param>
        /// <param name="steamIDRemote">The remote steam identifier.</param>
        /// <param name="callback">The callback to handle the message.</param>
        private void ProcessMessage(ref byte[] bytes, uint length, SteamID steamIDRemote, EventHandler<SteamNetworkingMessageReceivedEventArgs> callback)
        {
            // At least two bytes are needed for the message ID. Shorter packets are dropped
            // without an event.
            if (length < 2)
            {
                return;
            }

            Message message;
            // Returns false for chunk data, for unknown IDs and for headers whose rebuild fails,
            // so none of these raise an event.
            if (this.TranslateMessage(ref bytes, out message))
            {
                if (callback != null)
                {
                    callback(this, new SteamNetworkingMessageReceivedEventArgs(message, steamIDRemote));
                }
            }
        }

        /// <summary>
        /// Updates the received messages.
        /// </summary>
        private void UpdateReceivedMessages()
        {
            // Null until BindServices has run, so nothing is polled before then.
            if (this.SteamNetworking != null)
            {
                this.ReceiveMessages(this.SteamNetworking, this.MessageReceived);
            }

            // The game server side is checked through SteamAPI on every poll rather than through
            // the cached property.
            if (SteamAPI.SteamGameServer != null && SteamAPI.SteamGameServerNetworking != null)
            {
                this.ReceiveMessages(SteamAPI.SteamGameServerNetworking, this.GameServerMessageReceived);
            }
        }

        /// <summary>
        /// Receives the messages.
        /// </summary>
        /// <param name="steamNetworking">The steam networking to use.</param>
        /// <param name="callback">The callback</param>
        private void ReceiveMessages(SteamNetworking steamNetworking, EventHandler<SteamNetworkingMessageReceivedEventArgs> callback)
        {
            // Seeded with the buffer size. IsP2PPacketAvailable overwrites it by ref with the size
            // of the next waiting packet.
            uint length = (uint)this.receiveMessagesBuffer.Length;
            while (steamNetworking.IsP2PPacketAvailable(ref length, 0))
            {
                // A 3000-byte packet with a 1024-byte buffer frees the old pin, allocates 3000
                // bytes and pins the new array. Smaller packets reuse the larger buffer.
                if (this.receiveMessagesBuffer.Length < length)
                {
                    // Release the pinned memory.
                    this.receiveMessagesBufferHandle.Free();

                    // Allocate a new buffer.
                    this.receiveMessagesBuffer = new byte[length];
                    this.receiveMessagesBufferHandle = GCHandle.Alloc(this.receiveMessagesBuffer, GCHandleType.Pinned);
                }

                // On success, length becomes the number of bytes read. A failed read ends this
                // poll, and remaining packets wait for the next frame.
                if (!steamNetworking.ReadP2PPacket(ref this.receiveMessagesBufferHandle, (uint)this.receiveMessagesBuffer.Length, out length, out this.steamIDRemote, 0))
                {
                    // This should never happen.
                    break;
                }

                // Length is only checked against the two-byte minimum. TranslateMessage and Unpack
                // receive the whole buffer.
                this.ProcessMessage(ref this.receiveMessagesBuffer, length, this.steamIDRemote, callback);
            }
        }

        /// <summary>
        /// Registers a message class
        /// </summary>
        /// <param name="messageClass">The message type to register</param>
        private void RegisterMessageClass(Type messageClass)
        {
            // Thrown before the try block, so this error reaches the caller rather than being
            // logged.
            if (messageClass == null)
            {
                throw new ArgumentNullException();
            }

            // Exceptions raised inside, including the ArgumentExceptions below for a zero or
            // conflicting ID, are caught and only logged, so registration failures never reach the
            // caller.
            try
            {
                // Types that do not derive from Message are ignored without any log.
                if (messageClass.IsSubclassOf(typeof(Message)))
                {
                    // Requires a parameterless constructor. The instance exists only to read its
                    // ID.
                    Message message = Activator.CreateInstance(messageClass) as Message;
                    if (message != null)
                    {
                        if (message.ID == 0)
                        {
                            throw new ArgumentException("Cannot register a message class when the message id is left at zero.");
                        }

                        // Registering the same class twice is a no-op. A different class under an
                        // already used ID is rejected.
                        if (this.registeredMessageClassesByMessageIDs.ContainsKey((int)message.ID))
                        {
                            // This message class is already registered.
                            if (this.registeredMessageClassesByMessageIDs[(int)message.ID] != messageClass)
                            {
                                throw new ArgumentException(string.Format("Cannot register a message class when a different message class ('{0}') is already registered for the same message id ({1}).", this.registeredMessageClassesByMessageIDs[(int)message.ID].ToString(), message.ID));
                            }
                        }
                        else
                        {
                            // Let's finally register the message class.
                            this.registeredMessageClassesByMessageIDs.Add((int)message.ID, messageClass);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Diagnostics.LogError("Exception caught: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Translates the received bytes and returns a message.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="message">The message.</param>
        /// <returns>Whether the message has been translated.</returns>
        private bool TranslateMessage(ref byte[] bytes, out Message message)
        {
            // BitConverter reads in host order, and NetworkToHostOrder swaps to big-endian. Bytes
            // 0x00 0x05 yield ID 5 on a little-endian host.
            short messageID = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(bytes, 0));

            Type messageClass;
            // IDs with no registered class return false with a null message.
            if (this.registeredMessageClassesByMessageIDs.TryGetValue(messageID, out messageClass))
            {
                message = Activator.CreateInstance(messageClass) as Message;
                if (message != null)
                {
                    message.Unpack(bytes);

                    ChunkDataMessage chunkDataMessage = message as ChunkDataMessage;

                    if (chunkDataMessage != null)
                    {
                        // Stored instead of raised. The matching header later consumes it.
                        this.pendingDataMessage.Add(chunkDataMessage);
                        return false;
                    }

                    var chunkHeaderMessage = message as ChunkHeaderMessage;

                    if (chunkHeaderMessage != null)
                    {
                        // The header is replaced by the rebuilt inner message. A null result makes
                        // this call return false.
                        var realMessage = this.RebuildMessageFromChunks(chunkHeaderMessage);
                        message = realMessage;
                        return realMessage != null;
                    }

                    return true;
                }
            }

            message = null;
            return false;
        }

        /// <summary>
        /// Builds the inner message from the header's InnerMessageType, collecting pending chunks
        /// in the header's GUID order and removing each one as it is matched. The chunk lengths
        /// must sum exactly to header.Length before the bytes are joined and unpacked into a new
        /// instance. Returns null if the inner type is unregistered, a chunk is missing or the
        /// lengths differ.
        /// </summary>
        private Message RebuildMessageFromChunks(ChunkHeaderMessage headerMessage)
        {
            Diagnostics.Log("[Chunk] REBUILD> " + headerMessage);
            Type messageClass;
            // An unregistered inner type returns null and leaves the pending chunks untouched.
            if (this.registeredMessageClassesByMessageIDs.TryGetValue((int)headerMessage.InnerMessageType, out messageClass))
            {
                Message message = Activator.CreateInstance(messageClass) as Message;
                if(message != null)
                {
                    var chunks = new List<ChunkDataMessage>(headerMessage.ChunkGuids.Count);
                    long totalLength = 0;
                    for(var chunkGuidIndex = 0; chunkGuidIndex < headerMessage.ChunkGuids.Count; chunkGuidIndex++)
                    {
                        // Linear search of the pending list for each GUID. If a GUID matches more
                        // than one chunk, the first match is taken.
                        var dataChunk = this.pendingDataMessage.Find((match) => match.Guid == headerMessage.ChunkGuids[chunkGuidIndex]);
                        if(dataChunk == null)
                        {
                            // Chunks matched earlier in this call were already removed from the
                            // pending list, so they are discarded with this failure.
                            Diagnostics.LogError("Missing chunk {0} . Cannot rebuild the original massage.", headerMessage.ChunkGuids[chunkGuidIndex]);
                            return null;
                        }
                        Diagnostics.Log("[Chunk] REBUILD> " + dataChunk);
                        this.pendingDataMessage.Remove(dataChunk);
                        chunks.Add(dataChunk);
                        totalLength += dataChunk.Binary.Length;
                    }

                    // For example, chunks of 1024000 and 200000 bytes total 1224000, which must
                    // equal the announced length.
                    if (totalLength != headerMessage.Length)
                    {
                        Diagnostics.LogError("Chunk lengths ({0}) do not match the announced length ({1}). Cannot rebuild the original massage.", totalLength, headerMessage.Length);
                        return null;
                    }

                    int index = 0;
                    var bytes = new byte[headerMessage.Length];
                    for (var chunkIndex = 0; chunkIndex < chunks.Count; chunkIndex++)
                    {
                        var dataChunk = chunks[chunkIndex];
                        // Dump data
                        Array.Copy(dataChunk.Binary, 0, bytes, index, dataChunk.Binary.Length);
                        index += dataChunk.Binary.Length;
                    }
                    // The reassembled bytes are unpacked into the new inner instance, just as a
                    // single packet would be.
                    message.Unpack(bytes);
                    return message;
                }
           }
            return null;
        }
        /// <summary>
        /// Unregisters a message class
        /// </summary>
        /// <param name="messageClass">The message type to unregister</param>
        private void UnregisterMessageClass(Type messageClass)
        {
            if (messageClass == null)
            {
                throw new ArgumentNullException();
            }

            // Instantiates the type only to read its ID.
            Message message = Activator.CreateInstance(messageClass) as Message;
            if (message != null)
            {
                // Removes whatever class is registered under that ID, even a different one. An ID
                // that is not registered is ignored.
                this.registeredMessageClassesByMessageIDs.Remove((int)message.ID);
            }
        }
        #endregion
    }
}
