/*
 * Evaluable message for a need tied to a unit design and a wanted turn. The design is saved only
 * as its model number, which the UnitDesign setter caches in unitModel. After ReadXml, Load must
 * be called to resolve that number back to a design from the database. Refresh resets the timeout
 * and recomputes interest unless the need is already obtained.
 */
using Cyrotor;

[Diagnostics.TagAttribute("AI")]
public class EvaluableMessageWithUnitDesign : EvaluableMessage
{
	/// <summary>
	/// Null after ReadXml until Load resolves it from unitModel.
	/// </summary>
	private UnitDesign unitDesign;

	/// <summary>
	/// Last non-null design model. Zero means no design is known.
	/// </summary>
	private uint unitModel;

	public UnitDesign UnitDesign
	{
		get
		{
			return this.unitDesign;
		}
		protected set
		{
			this.unitDesign = value;
			// Assigning null leaves the cached model unchanged, which is why Load can clear the
			// design and still resolve it.
			if (this.unitDesign != null)
			{
				this.unitModel = this.UnitDesign.Model;
			}
		}
	}

	public int WantedTurn
	{
		get;
		protected set;
	}

	public EvaluableMessageWithUnitDesign() : base(BlackboardLayerID.Empire)
	{
	}

	public EvaluableMessageWithUnitDesign(HeuristicValue globalMotivation, HeuristicValue localOpportunity, UnitDesign unitDesign, int wantedTurn, int timeout, StaticString accountTag) : base(BlackboardLayerID.Empire, timeout, accountTag)
	{
		this.UnitDesign = unitDesign;
		this.WantedTurn = wantedTurn;
		this.Refresh(globalMotivation, localOpportunity);
	}

	public virtual void Load(Empire empire, IUnitDesignDatabase unitDesignDatabase)
	{
		this.UnitDesign = null;
		// Uses the closest design matching the saved model. A model of 0 leaves UnitDesign null.
		if (this.unitModel != 0u)
		{
			this.UnitDesign = DepartmentOfDefense.GetClosestUnitDesign(unitDesignDatabase, this.unitModel);
		}
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		this.unitModel = reader.GetAttribute<uint>("UnitModel");
		this.WantedTurn = reader.GetAttribute<int>("WantedTurn");
		base.ReadXml(reader);
		// An optional UnitConstructionPosition element is read only to consume it. Its value is
		// discarded.
		if (reader.IsStartElement("UnitConstructionPosition"))
		{
			WorldPosition worldPosition = reader.ReadElementSerializable<WorldPosition>("UnitConstructionPosition");
		}
	}

	public void Refresh(float globalMotivation, float localOpportunity)
	{
		this.Refresh(new HeuristicValue(globalMotivation), new HeuristicValue(localOpportunity));
	}

	public void Refresh(HeuristicValue globalMotivation, HeuristicValue localOpportunity)
	{
		this.Refresh();
		// Interest is left as it is once the need has been obtained.
		if (this.EvaluationState != EvaluableMessage.EvaluableMessageState.Obtained)
		{
			this.SetInterest(globalMotivation, localOpportunity);
		}
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteVersionAttribute(3);
		// Without a design, model 0 is written, and Load then leaves UnitDesign null.
		writer.WriteAttributeString<uint>("UnitModel", (this.UnitDesign != null) ? this.UnitDesign.Model : 0u);
		writer.WriteAttributeString<int>("WantedTurn", this.WantedTurn);
		base.WriteXml(writer);
	}
}
