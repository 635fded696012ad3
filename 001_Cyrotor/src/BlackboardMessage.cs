using Cyrotor.Xml.Serialization;

/// <summary>
/// A message that the AI posts on a layer of its blackboard, for its other parts to read. It lives
/// as many turns as its time-out says, unless it is refreshed.
/// </summary>
public class BlackboardMessage : IXmlSerializable
{
	public BlackboardMessage(BlackboardLayerID layerId)
	{
		this.LayerID = layerId;
	}

	public enum StateValue
	{
		Message_None,
		Message_InProgress,
		Message_Success,
		Message_Failed,
		Message_Canceled
	}

	public ulong ID { get; set; }

	public BlackboardLayerID LayerID { get; private set; }

	public StateValue State { get; protected set; }

	public int TimeOut { get; set; }

	public virtual bool Release()
	{
		return true;
	}

	/// <summary>
	/// Reads the message's attributes, then enters its element: the reader stands on its first
	/// child, if any.
	/// </summary>
	public virtual void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.ID = reader.GetAttribute<ulong>("ID");
		this.State = reader.GetAttribute<BlackboardMessage.StateValue>("State");
		this.TimeOut = reader.GetAttribute<int>("TimeOut");
		reader.ReadStartElement();
	}

	public virtual void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("ID", this.ID);
		writer.WriteAttributeString<BlackboardMessage.StateValue>("State", this.State);
		writer.WriteAttributeString<int>("TimeOut", this.TimeOut);
	}
}
