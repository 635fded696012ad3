using System.IO;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A term of a diplomatic contract: its definition, and the empires that propose, provide and
/// receive it. It travels in its binary form and is saved in its XML form; the empires go by
/// index and the definition by name.
/// </summary>
public abstract class DiplomaticTerm : IXmlSerializable
{
	protected DiplomaticTerm(DiplomaticTermDefinition definition, Empire empireWhichProposes, Empire empireWhichProvides, Empire empireWhichReceives)
	{
		this.Definition = definition;
		this.EmpireWhichProposes = empireWhichProposes;
		this.EmpireWhichProvides = empireWhichProvides;
		this.EmpireWhichReceives = empireWhichReceives;
	}

	/// <summary>
	/// How a term is put to the other empire: negotiated, or declared without its consent.
	/// </summary>
	public enum PropositionMethod
	{
		Negotiation,
		Declaration
	}

	public DiplomaticTermDefinition Definition { get; private set; }

	public Empire EmpireWhichProposes { get; private set; }

	public Empire EmpireWhichProvides { get; private set; }

	public Empire EmpireWhichReceives { get; private set; }

	/// <summary>
	/// Whether the term fits the contract: it is between the contract's two empires, and the
	/// providing empire meets the definition's prerequisites (those with flags only when one of
	/// their flags is given).
	/// </summary>
	public virtual bool CanApply(IDiplomaticContract diplomaticContract, params string[] flags)
	{
		if (diplomaticContract == null || !this.CheckTermDataValidity())
		{
			return false;
		}
		Empire[] empires = new Empire[] { diplomaticContract.EmpireWhichProposes, diplomaticContract.EmpireWhichReceives };
		if (!empires.Contains(this.EmpireWhichProvides) || !empires.Contains(this.EmpireWhichReceives) || this.EmpireWhichProvides == this.EmpireWhichReceives)
		{
			return false;
		}
		return this.Definition.Prerequisites == null || this.Definition.Prerequisites.Where((Cyrotor.Unity.Simulation.Advanced.Prerequisite prerequisite) => prerequisite.Flags.Length == 0 || prerequisite.Flags.Any((StaticString flag) => flags.Contains((string)flag))).All((Cyrotor.Unity.Simulation.Advanced.Prerequisite prerequisite) => prerequisite.Check(this.EmpireWhichProvides.SimulationObject));
	}

	public virtual bool CheckTermDataValidity()
	{
		return this.Definition != null && this.EmpireWhichProposes != null && this.EmpireWhichProvides != null && this.EmpireWhichReceives != null;
	}

	public virtual bool Equals(DiplomaticTerm other)
	{
		return other != null && other.GetType() == base.GetType() && other.Definition == this.Definition && other.EmpireWhichProvides == this.EmpireWhichProvides && other.EmpireWhichReceives == this.EmpireWhichReceives;
	}

	public virtual void Pack(BinaryWriter writer)
	{
		writer.Write(this.Definition.Name);
		writer.Write(this.EmpireWhichProposes.Index);
		writer.Write(this.EmpireWhichProvides.Index);
		writer.Write(this.EmpireWhichReceives.Index);
	}

	public virtual void Unpack(BinaryReader reader)
	{
		this.Definition = Databases.GetDatabase<DiplomaticTermDefinition>(true).GetValue(reader.ReadString());
		this.EmpireWhichProposes = DiplomaticTerm.GetEmpire(reader.ReadInt32());
		this.EmpireWhichProvides = DiplomaticTerm.GetEmpire(reader.ReadInt32());
		this.EmpireWhichReceives = DiplomaticTerm.GetEmpire(reader.ReadInt32());
	}

	public virtual void ReadXml(XmlReader reader)
	{
		this.Definition = Databases.GetDatabase<DiplomaticTermDefinition>(true).GetValue(reader.GetAttribute("DefinitionName"));
		this.EmpireWhichProposes = DiplomaticTerm.GetEmpire(reader.GetAttribute<int>("EmpireWhichProposes"));
		this.EmpireWhichProvides = DiplomaticTerm.GetEmpire(reader.GetAttribute<int>("EmpireWhichProvides"));
		this.EmpireWhichReceives = DiplomaticTerm.GetEmpire(reader.GetAttribute<int>("EmpireWhichReceives"));
		reader.ReadStartElement();
	}

	public virtual void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString("DefinitionName", this.Definition.Name);
		writer.WriteAttributeString<int>("EmpireWhichProposes", this.EmpireWhichProposes.Index);
		writer.WriteAttributeString<int>("EmpireWhichProvides", this.EmpireWhichProvides.Index);
		writer.WriteAttributeString<int>("EmpireWhichReceives", this.EmpireWhichReceives.Index);
	}

	public override string ToString()
	{
		return string.Format("{0} ({1} to {2})", (this.Definition == null) ? "unknown" : this.Definition.Name.ToString(), this.EmpireWhichProvides, this.EmpireWhichReceives);
	}

	private static Empire GetEmpire(int index)
	{
		Game game = Services.GetService<IGameService>().Game as Game;
		return game.GetEmpireByIndex<Empire>(index);
	}
}
