/*
 * A diplomatic term that hands one technology from the providing empire to the receiving empire.
 * The constructor requires the technology, and the term keeps it by reference: Pack and WriteXml
 * store only its name. Unpack and ReadXml look that name up in the ConstructibleElement database
 * and keep the entry only if it is a TechnologyDefinition. ApplyEffects, reached through
 * IDiplomaticTermManagement, unlocks the technology for the receiver only when the provider's
 * science department reports it as researched.
 */
using System;
using System.IO;

using Cyrotor;
using Cyrotor.Xml;

using Cyrotor.Unity.Framework;

public class DiplomaticTermTechnologyExchange : DiplomaticTerm, IDiplomaticTermManagement
{
	/// <summary>
	/// The base constructor runs first, so the empires are set before a null technology throws
	/// ArgumentNullException.
	/// </summary>
	public DiplomaticTermTechnologyExchange(DiplomaticTermTechnologyExchangeDefinition definition, Empire empireWhichProposes, Empire empireWhichProvides, Empire empireWhichReceives, TechnologyDefinition technologyDefinition) : base(definition, empireWhichProposes, empireWhichProvides, empireWhichReceives)
	{
		if (technologyDefinition == null)
		{
			throw new ArgumentNullException("technologyDefinition");
		}
		this.TechnologyDefinition = technologyDefinition;
	}

	public TechnologyDefinition TechnologyDefinition { get; private set; }

	public override bool CanApply(IDiplomaticContract diplomaticContract, params string[] flags)
	{
		// Only the base rule decides here; the flags given to this method are not handed on, and
		// the base receives an empty array.
		if (!base.CanApply(diplomaticContract, new string[0]))
		{
			return false;
		}
		return true;
	}

	public override bool CheckTermDataValidity()
	{
		if (!base.CheckTermDataValidity())
		{
			return false;
		}
		// This stays null when ReadXml or Unpack found a name whose database entry is not a
		// TechnologyDefinition, and that makes the term invalid.
		if (this.TechnologyDefinition == null)
		{
			return false;
		}
		return true;
	}

	public override bool Equals(DiplomaticTerm other)
	{
		// Equality rests only on the technology name. Two exchanges of the same technology compare
		// equal whatever their empires, and any other term type is unequal.
		DiplomaticTermTechnologyExchange diplomaticTermTechnologyExchange = other as DiplomaticTermTechnologyExchange;
		return !(diplomaticTermTechnologyExchange == null) && this.TechnologyDefinition.Name == diplomaticTermTechnologyExchange.TechnologyDefinition.Name;
	}

	public override void Pack(BinaryWriter writer)
	{
		// Base fields come first and the name last; Unpack reads in the same order, so the two
		// methods must change together.
		base.Pack(writer);
		Diagnostics.Assert(this.TechnologyDefinition != null && !StaticString.IsNullOrEmpty(this.TechnologyDefinition.Name));
		writer.Write(this.TechnologyDefinition.Name);
	}

	public override void ReadXml(XmlReader reader)
	{
		base.ReadXml(reader);
		string technologyName = reader.ReadElementString<string>("TechnologyDefinitionReference");
		IDatabase<ConstructibleElement> database = Databases.GetDatabase<ConstructibleElement>(false);
		Diagnostics.Assert(!(database == null));
		ConstructibleElement constructibleElement;
		// An unknown name logs a warning and returns with TechnologyDefinition unchanged, whereas
		// Unpack logs an error for the same case.
		if (!database.TryGetValue(technologyName, out constructibleElement))
		{
			Diagnostics.LogWarning("Can't retrieve constructible element {0}.", new object[]
			{
				technologyName
			});
			return;
		}
		// The 'as' cast leaves null when the element exists but is not a technology; that null is
		// logged here and later fails CheckTermDataValidity.
		this.TechnologyDefinition = (constructibleElement as TechnologyDefinition);
		if (this.TechnologyDefinition == null)
		{
			Diagnostics.LogError("Can't retrieve technology definition {0}.", new object[]
			{
				technologyName
			});
		}
	}

	public override string ToString()
	{
		// With no technology, as after a failed lookup, the text ends in 'Technology: unknown'.
		return string.Format("{0} Technology: {1}", base.ToString(), (this.TechnologyDefinition == null) ? "unknown" : this.TechnologyDefinition.Name.ToString());
	}

	public override void Unpack(BinaryReader reader)
	{
		base.Unpack(reader);
		// This reads the name that Pack wrote last; the lookup then follows the same rules as
		// ReadXml.
		string technologyName = reader.ReadString();
		IDatabase<ConstructibleElement> database = Databases.GetDatabase<ConstructibleElement>(false);
		Diagnostics.Assert(!(database == null));
		ConstructibleElement constructibleElement;
		if (!database.TryGetValue(technologyName, out constructibleElement))
		{
			Diagnostics.LogError("Can't retrieve constructible element {0}.", new object[]
			{
				technologyName
			});
			return;
		}
		this.TechnologyDefinition = (constructibleElement as TechnologyDefinition);
		if (this.TechnologyDefinition == null)
		{
			Diagnostics.LogError("Can't retrieve technology definition {0}.", new object[]
			{
				technologyName
			});
		}
	}

	public override void WriteXml(XmlWriter writer)
	{
		base.WriteXml(writer);
		Diagnostics.Assert(this.TechnologyDefinition != null && !StaticString.IsNullOrEmpty(this.TechnologyDefinition.Name));
		// The technology is written as a name reference, and ReadXml resolves it back through the
		// database under the same element name.
		writer.WriteElementString<string>("TechnologyDefinitionReference", this.TechnologyDefinition.Name);
	}

	void IDiplomaticTermManagement.ApplyEffects()
	{
		DiplomaticTermTechnologyExchangeDefinition diplomaticTermTechnologyExchangeDefinition = this.Definition as DiplomaticTermTechnologyExchangeDefinition;
		Diagnostics.Assert(!(diplomaticTermTechnologyExchangeDefinition == null));
		Diagnostics.Assert(this.EmpireWhichProvides != null && this.EmpireWhichReceives != null);
		DepartmentOfScience providerDepartmentOfScience = this.EmpireWhichProvides.GetAgency<DepartmentOfScience>();
		DepartmentOfScience receiverDepartmentOfScience = this.EmpireWhichReceives.GetAgency<DepartmentOfScience>();
		Diagnostics.Assert(providerDepartmentOfScience != null && receiverDepartmentOfScience != null);
		// This is checked before use because a failed ReadXml or Unpack can leave it null, and the
		// term then does nothing.
		if (this.TechnologyDefinition == null)
		{
			Diagnostics.LogError("DiplomaticTermTechnologyExchange.ApplyEffect failed, the technology definition is null.", new object[0]);
			return;
		}
		// The provider must hold the technology as Researched; any other state logs an error and
		// nothing is unlocked.
		DepartmentOfScience.ConstructibleElement.State technologyState = providerDepartmentOfScience.GetTechnologyState(this.TechnologyDefinition);
		if (technologyState != DepartmentOfScience.ConstructibleElement.State.Researched)
		{
			Diagnostics.LogError("DiplomaticTermTechnologyExchange.ApplyEffect failed, the technology {0} has not been researched by the empire which provides ({1}).", new object[]
			{
				this.TechnologyDefinition.Name,
				this.EmpireWhichProvides
			});
			return;
		}
		receiverDepartmentOfScience.UnlockTechnology(this.TechnologyDefinition, true);
	}
}
