using System.IO;
using Cyrotor.Unity.Messaging;

/// <summary>
/// A client tells the server the state it reached: the game launched, or its turn ended.
/// </summary>
public class GameClientStateMessage : Message
{
	public GameClientStateMessage() : base((short)GameClientMessageID.State)
	{
	}

	public GameClientStateMessage(string stateTypeName) : this()
	{
		this.StateTypeName = stateTypeName;
	}

	public string StateTypeName { get; private set; }

	protected override void Pack(BinaryWriter writer)
	{
		writer.Write(this.StateTypeName);
	}

	protected override void Unpack(BinaryReader reader)
	{
		this.StateTypeName = reader.ReadString();
	}
}
