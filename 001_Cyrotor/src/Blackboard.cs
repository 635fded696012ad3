using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor.Xml.Serialization;

/// <summary>
/// An AI player's blackboard: the messages its parts post, by layer. At each turn, a message's
/// time-out goes down, and a message whose time-out is over is released. It is saved with the
/// game.
/// </summary>
public class Blackboard : IXmlSerializable
{
	private readonly List<BlackboardMessage> messages = new List<BlackboardMessage>();

	private ulong nextMessageID = 1UL;

	/// <summary>
	/// Posts a message; it gets its identifier.
	/// </summary>
	public ulong AddMessage(BlackboardMessage message)
	{
		message.ID = this.nextMessageID++;
		this.messages.Add(message);
		return message.ID;
	}

	public T FindFirst<T>(BlackboardLayerID layerID, Func<T, bool> match) where T : BlackboardMessage
	{
		return this.GetMessages<T>(layerID, match).FirstOrDefault();
	}

	public IEnumerable<T> GetMessages<T>(BlackboardLayerID layerID, Func<T, bool> match) where T : BlackboardMessage
	{
		return this.messages.OfType<T>().Where((T message) => message.LayerID == layerID && match(message));
	}

	/// <summary>
	/// A turn went by: each message's time-out goes down; those whose time-out was over (a
	/// message not refreshed since the last turn) are released.
	/// </summary>
	public void Update()
	{
		foreach (BlackboardMessage message in this.messages.ToArray())
		{
			message.TimeOut--;
			if (message.TimeOut < 0)
			{
				this.messages.Remove(message);
				message.Release();
			}
		}
	}

	/// <summary>
	/// Reads the messages, each one made of the type its element names.
	/// </summary>
	public void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.nextMessageID = reader.GetAttribute<ulong>("NextMessageID");
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("Blackboard");
		this.messages.Clear();
		for (int index = 0; index < count; index++)
		{
			reader.Reader.MoveToContent();
			string typeName = reader.Reader.LocalName;
			Type type = typeof(BlackboardMessage).Assembly.GetTypes().Single((Type match) => match.Name == typeName && typeof(BlackboardMessage).IsAssignableFrom(match));
			BlackboardMessage message = (BlackboardMessage)Activator.CreateInstance(type);
			reader.ReadElementSerializable(ref message);
			this.messages.Add(message);
		}
		reader.ReadEndElement("Blackboard");
	}

	public void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("NextMessageID", this.nextMessageID);
		writer.WriteAttributeString<int>("Count", this.messages.Count);
		foreach (BlackboardMessage message in this.messages)
		{
			IXmlSerializable value = message;
			writer.WriteElementSerializable(ref value);
		}
	}
}
