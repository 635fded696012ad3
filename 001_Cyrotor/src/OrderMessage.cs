using System;
using System.IO;
using System.Runtime.CompilerServices;
using Cyrotor.Unity.Messaging;

/// <summary>
/// Base of the messages that carry an order: its type, then its packed fields, and the number of
/// the ticket that follows it.
/// </summary>
public abstract class OrderMessage : Message
{
	protected OrderMessage(short id) : base(id)
	{
	}

	public Order Order { get; protected set; }

	public int TicketNumber { get; protected set; }

	protected override void Pack(BinaryWriter writer)
	{
		writer.Write(this.TicketNumber);
		writer.Write(this.Order.GetType().AssemblyQualifiedName);
		this.Order.Pack(writer);
	}

	/// <summary>
	/// Makes an order of the written type, without running a constructor, and lets it read its
	/// fields.
	/// </summary>
	protected override void Unpack(BinaryReader reader)
	{
		this.TicketNumber = reader.ReadInt32();
		Type type = Type.GetType(reader.ReadString(), true);
		this.Order = (Order)RuntimeHelpers.GetUninitializedObject(type);
		this.Order.Unpack(reader);
	}
}
