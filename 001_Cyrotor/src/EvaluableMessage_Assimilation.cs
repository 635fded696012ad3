/*
 * Evaluable message for assimilating a minor faction, on the empire layer with a timeout of 1.
 * Refresh stores the faction name before setting interest, and the name is saved as an attribute
 * ahead of the base data.
 */
using Cyrotor;

public class EvaluableMessage_Assimilation : EvaluableMessage
{
	public StaticString MinorFactionName
	{
		get;
		protected set;
	}

	public EvaluableMessage_Assimilation(StaticString accountTag) : base(BlackboardLayerID.Empire, 1, accountTag)
	{
		// Starts with no faction until Refresh names one.
		this.MinorFactionName = string.Empty;
	}

	/// <summary>
	/// Deserialisation constructor. MinorFactionName stays unset until ReadXml fills it.
	/// </summary>
	public EvaluableMessage_Assimilation() : base(BlackboardLayerID.Empire)
	{
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.MinorFactionName = reader.GetAttribute<string>("MinorFactionName");
		base.ReadXml(reader);
	}

	public void Refresh(float globalMotivation, float localOpportunity, StaticString minorFactionName)
	{
		this.MinorFactionName = minorFactionName;
		this.SetInterest(globalMotivation, localOpportunity);
	}

	public override string Summary(Empire empire, Blackboard blackboard)
	{
		return string.Format("{0,20} | Faction {1,-10} ", "Assimilation", this.MinorFactionName);
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<string>("MinorFactionName", this.MinorFactionName);
		base.WriteXml(writer);
	}
}
