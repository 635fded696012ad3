/*
 * Evaluable message for a need for a specific booster definition, with a timeout of 1. The
 * definition is saved by name and looked up in the BoosterDefinition database on load. If the
 * lookup fails, the message cancels itself. Refresh updates interest and the definition and resets
 * the timeout.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public class EvaluableMessage_AffinityStrategicBoosterNeed : EvaluableMessage
{
	public EvaluableMessage_AffinityStrategicBoosterNeed() : base(BlackboardLayerID.Empire)
	{
	}

	public EvaluableMessage_AffinityStrategicBoosterNeed(float globalMotivation, float localOpportunity, BoosterDefinition boosterDefinition, StaticString accountTag) : base(BlackboardLayerID.Empire, 1, accountTag)
	{
		this.Refresh(globalMotivation, localOpportunity, boosterDefinition);
	}

	public BoosterDefinition BoosterDefinition
	{
		get;
		set;
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		// The name is read before base.ReadXml, while the reader is still on this element's
		// attributes.
		string boosterDefinitionName = reader.GetAttribute<string>("BoosterDefinitionName");
		base.ReadXml(reader);
		IDatabase<BoosterDefinition> database = Databases.GetDatabase<BoosterDefinition>(false);
		BoosterDefinition boosterDefinition;
		// A missing database, an unknown name or a null entry cancels the message.
		// BoosterDefinition is then left unset.
		if (database == null || !database.TryGetValue(boosterDefinitionName, out boosterDefinition) || boosterDefinition == null)
		{
			this.Cancel();
			Diagnostics.LogWarning("Could not find BoosterDefinition named {0}", new object[]
			{
				boosterDefinitionName
			});
			return;
		}
		this.BoosterDefinition = boosterDefinition;
	}

	public void Refresh(float globalMotivation, float localOpportunity, BoosterDefinition boosterDefinition)
	{
		this.SetInterest(globalMotivation, localOpportunity);
		this.BoosterDefinition = boosterDefinition;
		// TimeOut is set back to 1 on every refresh.
		this.TimeOut = 1;
	}

	public override string Summary(Empire empire, Blackboard blackboard)
	{
		return string.Format("{0,20} | Type {1,10}", "AffinityStrategicBoosterNeed", (this.BoosterDefinition != null) ? this.BoosterDefinition.Name : StaticString.Empty);
	}

	/// <summary>
	/// A BoosterDefinition missing after a failed load is written as an empty name.
	/// </summary>
	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<string>("BoosterDefinitionName", (this.BoosterDefinition != null) ? this.BoosterDefinition.Name : StaticString.Empty);
		base.WriteXml(writer);
	}
}
