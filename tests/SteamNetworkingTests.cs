/*
 * Sends one small message and one 2,500,000-byte message from a proxy acting for a second peer to
 * the local user, runs a single frame, and checks that the networking service raises
 * MessageReceived for each one in send order with its payload intact. PayloadMessage writes a
 * length prefix before its bytes, and Unpack reads that prefix back to know how many bytes to
 * take.
 */
namespace Tests
{
    using System.Collections.Generic;
    using System.IO;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Messaging;
    using Cyrotor.Unity.Steam;

    using UnityPlayer;

    using Xunit;

    [Collection("Scene")]
    public class SteamNetworkingTests
    {
        private readonly SceneFixture scene;

        public SteamNetworkingTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        [Fact]
        public void AMessageSentByOnePeerIsReceivedAndDispatchedAtTheOtherWholeOrInChunks()
        {
            ISteamNetworkingService service = Services.GetService<ISteamNetworkingService>();
            // The class is registered before anything is sent so that the service can recreate
            // incoming messages of this type.
            service.RegisterMessageClass<PayloadMessage>();
            List<SteamNetworkingMessageReceivedEventArgs> received = new List<SteamNetworkingMessageReceivedEventArgs>();
            service.MessageReceived += (sender, e) => received.Add(e);
            SteamNetworking remotePeer = new SteamNetworking(new SteamID(0x0110000100000002UL));
            SteamNetworkingProxy proxy = new SteamNetworkingProxy(remotePeer, SteamNetworkingProxy.RoleAuthority);
            byte[] small = new byte[] { 1, 2, 3 };
            // The large buffer holds index * 7 cut to a byte, so a lost, repeated or reordered
            // piece changes the bytes and fails the equality check; for example, index 40 stores
            // 280 - 256 = 24.
            byte[] large = new byte[2500000];
            for (int index = 0; index < large.Length; index++)
            {
                large[index] = (byte)(index * 7);
            }

            Assert.True(proxy.SendP2PMessage(SteamAPI.SteamUser.SteamID, new PayloadMessage(small)));
            Assert.True(proxy.SendP2PMessage(SteamAPI.SteamUser.SteamID, new PayloadMessage(large)));
            // One frame must be enough for both messages, the large one included, to arrive and be
            // dispatched.
            Player.RunFrame();

            Assert.Equal(2, received.Count);
            Assert.Equal(small, ((PayloadMessage)received[0].Message).Payload);
            // Only the first message's sender is checked, and it must be the remote peer's ID
            // rather than the local user's.
            Assert.Equal((ulong)remotePeer.SteamID, (ulong)received[0].SteamIDRemote);
            Assert.Equal(large, ((PayloadMessage)received[1].Message).Payload);
        }

        /// <summary>
        /// A message carrying bytes.
        /// </summary>
        public class PayloadMessage : Message
        {
            public PayloadMessage() : base(3001)
            {
            }

            public PayloadMessage(byte[] payload) : this()
            {
                this.Payload = payload;
            }

            public byte[] Payload { get; private set; }

            protected override void Pack(BinaryWriter writer)
            {
                // The length is written as a 32-bit int ahead of the bytes; without it, Unpack
                // could not tell where the payload ends.
                writer.Write(this.Payload.Length);
                writer.Write(this.Payload);
            }

            protected override void Unpack(BinaryReader reader)
            {
                this.Payload = reader.ReadBytes(reader.ReadInt32());
            }
        }
    }
}
