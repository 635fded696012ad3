using System.IO;
using Cyrotor.Unity.Messaging;

/// <summary>
/// The server tells the clients which state to go to, and the game's turn.
/// </summary>
public class GameServerPostStateChangeMessage : Message
{
	public GameServerPostStateChangeMessage() : base((short)GameServerMessageID.PostStateChange)
	{
	}

	public GameServerPostStateChangeMessage(string stateTypeName, int turn) : this()
	{
		this.StateTypeName = stateTypeName;
		this.Turn = turn;
	}

	public string StateTypeName { get; private set; }

	public int Turn { get; private set; }

	protected override void Pack(BinaryWriter writer)
	{
		writer.Write(this.StateTypeName);
		writer.Write(this.Turn);
	}

	protected override void Unpack(BinaryReader reader)
	{
		this.StateTypeName = reader.ReadString();
		this.Turn = reader.ReadInt32();
	}
}
