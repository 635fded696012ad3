/*
 * Blackboard message that tracks one AI need from scoring through to fulfilment. It holds
 * alternative ways to get the need, as buy evaluations keyed by city and layer tag and production
 * evaluations keyed the same way. It also records the chosen option of each kind. Interest comes
 * from SetInterest, and the Update methods upsert evaluations. The Validate methods record a
 * choice, and SetBeingObtained, SetObtained, SetFailedToObtain and Cancel move EvaluationState
 * forward while setting the base message State and TimeOut. ResetState and
 * RevokeChosenBuyEvaluation undo choices. Saves use XML version 3, with both evaluation lists
 * written as child elements and the choices stored as list indices.
 */
using System;
using System.Collections.Generic;
using Cyrotor;

[Diagnostics.TagAttribute("AI")]
public class EvaluableMessage : BlackboardMessage
{
	public enum EvaluableMessageState
	{
		None,
		Pending,
		Pending_MissingResource,
		Validate,
		Obtaining,
		Obtained,
		Reset,
		Cancel
	}

	public StaticString AccountTag
	{
		get;
		protected set;
	}

	public List<BuyEvaluation> BuyEvaluations
	{
		get;
		protected set;
	}

	public BuyEvaluation ChosenBuyEvaluation
	{
		get;
		protected set;
	}

	public ProductionEvaluation ChosenProductionEvaluation
	{
		get;
		protected set;
	}

	public GameEntityGUID ElementGuid
	{
		get;
		protected set;
	}

	public EvaluableMessage.EvaluableMessageState EvaluationState
	{
		get;
		protected set;
	}

	public HeuristicValue Interest
	{
		get;
		protected set;
	}

	public List<ProductionEvaluation> ProductionEvaluations
	{
		get;
		protected set;
	}

	/// <summary>
	/// Constructor for a live need. The message starts in progress and Pending, with no choices
	/// made.
	/// </summary>
	public EvaluableMessage(BlackboardLayerID layerId, int timeout, StaticString accountTag) : base(layerId)
	{
		this.TimeOut = timeout;
		this.ProductionEvaluations = new List<ProductionEvaluation>();
		this.BuyEvaluations = new List<BuyEvaluation>();
		this.AccountTag = accountTag;
		this.State = BlackboardMessage.StateValue.Message_InProgress;
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Pending;
		this.ChosenProductionEvaluation = null;
		this.ChosenBuyEvaluation = null;
		// Interest starts at the lowest float value until SetInterest or ReadXml assigns a real
		// score.
		this.Interest = new HeuristicValue(-3.40282347E+38f);
	}

	/// <summary>
	/// Constructor used by the parameterless subclass constructors before deserialisation. Both
	/// states start at None, and the account tag starts empty.
	/// </summary>
	protected EvaluableMessage(BlackboardLayerID layerId) : base(layerId)
	{
		this.AccountTag = StaticString.Empty;
		this.State = BlackboardMessage.StateValue.Message_None;
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.None;
		this.ProductionEvaluations = new List<ProductionEvaluation>();
		this.BuyEvaluations = new List<BuyEvaluation>();
		this.ChosenProductionEvaluation = null;
		this.ChosenBuyEvaluation = null;
		this.Interest = new HeuristicValue(-3.40282347E+38f);
	}

	public virtual string Summary(Empire empire, Blackboard blackboard)
	{
		return "No summary available for this evaluable message.";
	}

	public void Cancel()
	{
		// Cancelling is ignored once the need is being obtained, has been obtained or is already
		// cancelled.
		if (this.EvaluationState != EvaluableMessage.EvaluableMessageState.Obtaining && this.EvaluationState != EvaluableMessage.EvaluableMessageState.Obtained && this.EvaluationState != EvaluableMessage.EvaluableMessageState.Cancel)
		{
			this.EvaluationState = EvaluableMessage.EvaluableMessageState.Cancel;
			this.State = BlackboardMessage.StateValue.Message_Canceled;
			this.TimeOut = 1;
		}
	}

	public void CancelBuyEvaluation(StaticString layerTag, GameEntityGUID cityGUID)
	{
		// Find returns only the first evaluation that matches both city and layer tag. Update
		// methods keep that pair unique.
		BuyEvaluation buyEvaluation = this.BuyEvaluations.Find((BuyEvaluation match) => match.CityGuid == cityGUID && match.LayerTag == layerTag);
		if (buyEvaluation != null)
		{
			// The chosen reference is not cleared here. Callers that need it cleared use
			// RevokeChosenBuyEvaluation, which clears it first and so avoids this warning.
			if (buyEvaluation == this.ChosenBuyEvaluation)
			{
				Diagnostics.LogWarning("[SCORING] BuyEvaluation was canceled while it was the chosen buy evaluation");
			}
			buyEvaluation.State = BuyEvaluation.EvaluationState.Cancelled;
		}
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		string evaluationStateName = reader.GetAttribute<string>("EvaluationState");
		int chosenProductionEvaluationIndex = -1;
		int chosenBuyEvaluationIndex = -1;
		// Older state names are mapped onto current values: BeingObtained and Producing become
		// Obtaining, and Produced becomes Obtained. Any other name goes through Enum.Parse, which
		// throws if the name is unknown.
		switch (evaluationStateName)
		{
		case "BeingObtained":
		case "Producing":
			this.EvaluationState = EvaluableMessage.EvaluableMessageState.Obtaining;
			break;
		case "Produced":
			this.EvaluationState = EvaluableMessage.EvaluableMessageState.Obtained;
			break;
		default:
			this.EvaluationState = (EvaluableMessage.EvaluableMessageState)Enum.Parse(typeof(EvaluableMessage.EvaluableMessageState), evaluationStateName);
			break;
		}
		this.AccountTag = reader.GetAttribute<string>("AccountTag");
		this.ElementGuid = reader.GetAttribute<ulong>("ElementGuid");
		// Interest is rebuilt from the single saved float rather than keeping earlier
		// contributions.
		this.Interest.Reset();
		if (version >= 2)
		{
			this.Interest.Add(reader.GetAttribute<float>("Interest"), "From Serialization", new object[0]);
			if (version >= 3)
			{
				chosenBuyEvaluationIndex = reader.GetAttribute<int>("ChosenBuyEvaluationIndex");
				chosenProductionEvaluationIndex = reader.GetAttribute<int>("ChosenProductionEvaluationIndex");
			}
		}
		else
		{
			// Saves before version 2 kept only a military stress value. It becomes the interest,
			// clamped to the range 0 to 1.
			float militaryStress = reader.GetAttribute<float>("MilitaryStress");
			this.Interest.Add(militaryStress, "Military stress from Serialization", new object[0]);
			this.Interest.Clamp01();
		}
		// The base message data sits between this class's attributes and the evaluation child
		// elements, matching the order WriteXml uses.
		base.ReadXml(reader);
		if (version >= 3)
		{
			// Count is read from the BuyEvaluations start element before entering it. An empty
			// list is passed over with Skip instead of being read.
			int buyEvaluationCount = reader.GetAttribute<int>("Count");
			this.BuyEvaluations.Clear();
			if (buyEvaluationCount > 0)
			{
				reader.ReadStartElement("BuyEvaluations");
				for (int i = 0; i < buyEvaluationCount; i++)
				{
					this.BuyEvaluations.Add(reader.ReadElementSerializable<BuyEvaluation>());
				}
				reader.ReadEndElement();
			}
			else
			{
				reader.Skip();
			}
			int productionEvaluationCount = reader.GetAttribute<int>("Count");
			this.ProductionEvaluations.Clear();
			if (productionEvaluationCount > 0)
			{
				reader.ReadStartElement("ProductionEvaluations");
				for (int j = 0; j < productionEvaluationCount; j++)
				{
					this.ProductionEvaluations.Add(reader.ReadElementSerializable<ProductionEvaluation>());
				}
				reader.ReadEndElement();
			}
			else
			{
				reader.Skip();
			}
			// Chosen indices are resolved only after both lists are loaded. An index of -1 means
			// nothing was chosen, which is what IndexOf returned when the message was saved.
			if (chosenBuyEvaluationIndex >= 0)
			{
				this.ChosenBuyEvaluation = this.BuyEvaluations[chosenBuyEvaluationIndex];
			}
			if (chosenProductionEvaluationIndex >= 0)
			{
				this.ChosenProductionEvaluation = this.ProductionEvaluations[chosenProductionEvaluationIndex];
			}
		}
	}

	public void Refresh()
	{
		// An obtained need keeps its TimeOut. Every other state sets it to 1 again.
		if (this.EvaluationState != EvaluableMessage.EvaluableMessageState.Obtained)
		{
			this.TimeOut = 1;
		}
	}

	public override bool Release()
	{
		// Both evaluation lists are emptied before the base message is released.
		this.ProductionEvaluations.Clear();
		this.BuyEvaluations.Clear();
		return base.Release();
	}

	/// <summary>
	/// Returns the need to Pending and clears both choices. Every evaluation state goes back to
	/// None, including Purchased and Cancelled.
	/// </summary>
	public void ResetState()
	{
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Pending;
		this.ChosenBuyEvaluation = null;
		this.ChosenProductionEvaluation = null;
		for (int i = 0; i < this.BuyEvaluations.Count; i++)
		{
			this.BuyEvaluations[i].State = BuyEvaluation.EvaluationState.None;
		}
		for (int j = 0; j < this.ProductionEvaluations.Count; j++)
		{
			this.ProductionEvaluations[j].State = ProductionEvaluation.EvaluationState.None;
		}
	}

	public void RevokeChosenBuyEvaluation()
	{
		if (this.ChosenBuyEvaluation != null)
		{
			BuyEvaluation chosenBuyEvaluation = this.ChosenBuyEvaluation;
			// The chosen reference is cleared before CancelBuyEvaluation runs, so the
			// chosen-evaluation warning is not logged.
			this.ChosenBuyEvaluation = null;
			this.CancelBuyEvaluation(chosenBuyEvaluation.LayerTag, chosenBuyEvaluation.CityGuid);
		}
	}

	public void SetBeingObtained(GameEntityGUID elementGUID)
	{
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Obtaining;
		this.TimeOut = 1;
		this.ElementGuid = elementGUID;
		// When production was chosen instead of a purchase, buy evaluations for other cities are
		// dropped. This reads ChosenProductionEvaluation, so it must be set whenever the buy list
		// is not empty.
		if (this.ChosenBuyEvaluation == null)
		{
			this.BuyEvaluations.RemoveAll((BuyEvaluation match) => match.CityGuid != this.ChosenProductionEvaluation.CityGuid);
		}
	}

	public void SetFailedToObtain()
	{
		// A need that is already cancelled keeps its message State. Otherwise it is marked Failed
		// and cancelled.
		if (this.EvaluationState != EvaluableMessage.EvaluableMessageState.Cancel)
		{
			this.State = BlackboardMessage.StateValue.Message_Failed;
			this.EvaluationState = EvaluableMessage.EvaluableMessageState.Cancel;
			this.TimeOut = 1;
		}
	}

	public void SetInterest(float globalMotivation, float localOpportunity)
	{
		this.SetInterest(new HeuristicValue(globalMotivation), new HeuristicValue(localOpportunity));
	}

	public void SetInterest(HeuristicValue globalMotivation, HeuristicValue localOpportunity)
	{
		this.Interest.Reset();
		// Both inputs must lie in the range 0 to 1. If either one is outside that range, a warning
		// is logged and the fixed interest 0.1234 is used instead of their combination.
		if (globalMotivation < 0f || globalMotivation > 1f || localOpportunity < 0f || localOpportunity > 1f)
		{
			Diagnostics.LogWarning("[SCORING] One or more component of score are wrong (glob: {0} loc: {1}), setting Interest to 0.1234", new object[]
			{
				globalMotivation,
				localOpportunity
			});
			this.Interest.Add(0.1234f, "Invalid global motivation ({0}) or local motivation ({1})", new object[]
			{
				globalMotivation,
				localOpportunity
			});
		}
		else
		{
			// Valid interest is the global motivation multiplied by the local opportunity, with
			// each step labelled for diagnostics.
			this.Interest.Add(globalMotivation, "Global motivation", new object[0]);
			this.Interest.Multiply(localOpportunity, "Local motivation", new object[0]);
		}
	}

	public void SetMissingResource()
	{
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Pending_MissingResource;
	}

	public void SetObtained()
	{
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Obtained;
		this.State = BlackboardMessage.StateValue.Message_Success;
		this.TimeOut = 1;
	}

	public void UpdateBuyEvaluation(StaticString layerTag, GameEntityGUID cityGUID, float dustCost, int turnGain, float distance, ulong tradableUID)
	{
		// Upsert keyed by city and layer tag. Refreshing an existing entry keeps its Purchased
		// state, and a new entry starts at Evaluate.
		BuyEvaluation buyEvaluation = this.BuyEvaluations.Find((BuyEvaluation match) => match.CityGuid == cityGUID && match.LayerTag == layerTag);
		if (buyEvaluation == null)
		{
			// The ulong tradableUID is converted to GameEntityGUID here.
			buyEvaluation = new BuyEvaluation(layerTag, dustCost, turnGain, distance, cityGUID, tradableUID);
			this.BuyEvaluations.Add(buyEvaluation);
		}
		else
		{
			buyEvaluation.Refresh(dustCost, turnGain, distance, tradableUID);
		}
	}

	public void UpdateProductionEvaluation(StaticString layerTag, GameEntityGUID cityGUID, float productionScore, float productionCost, int durationInTurn, float economicalStress)
	{
		ProductionEvaluation productionEvaluation = this.ProductionEvaluations.Find((ProductionEvaluation match) => match.CityGuid == cityGUID && match.LayerTag == layerTag);
		if (productionEvaluation == null)
		{
			productionEvaluation = new ProductionEvaluation(layerTag, cityGUID, economicalStress, productionScore, productionCost, durationInTurn);
			this.ProductionEvaluations.Add(productionEvaluation);
		}
		else
		{
			productionEvaluation.Refresh(economicalStress, productionScore, productionCost, durationInTurn);
		}
	}

	public void ValidateBuyEvaluation(BuyEvaluation buyEvaluation)
	{
		this.ChosenBuyEvaluation = buyEvaluation;
		this.ChosenBuyEvaluation.State = BuyEvaluation.EvaluationState.Purchased;
		// Choosing a purchase while the need is already being obtained does not move the state
		// back to Validate.
		if (this.EvaluationState != EvaluableMessage.EvaluableMessageState.Obtaining)
		{
			this.EvaluationState = EvaluableMessage.EvaluableMessageState.Validate;
		}
	}

	public void ValidateProductionEvaluation(ProductionEvaluation productionEvaluation)
	{
		this.ChosenProductionEvaluation = productionEvaluation;
		this.ChosenProductionEvaluation.State = ProductionEvaluation.EvaluationState.Validated;
		// Production can only be validated from Pending. The assert checks this, but the state is
		// set to Validate whatever the assert finds.
		Diagnostics.Assert(this.EvaluationState == EvaluableMessage.EvaluableMessageState.Pending);
		this.EvaluationState = EvaluableMessage.EvaluableMessageState.Validate;
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		int version = writer.WriteVersionAttribute(3);
		writer.WriteAttributeString<EvaluableMessage.EvaluableMessageState>("EvaluationState", this.EvaluationState);
		writer.WriteAttributeString<string>("AccountTag", this.AccountTag);
		writer.WriteAttributeString<ulong>("ElementGuid", this.ElementGuid);
		if (version >= 2)
		{
			// Interest is saved as one float, so its labelled contributions are lost on reload.
			writer.WriteAttributeString<float>("Interest", (float)this.Interest);
			if (version >= 3)
			{
				// IndexOf gives -1 when nothing is chosen, and ReadXml treats -1 as no choice.
				writer.WriteAttributeString<int>("ChosenBuyEvaluationIndex", this.BuyEvaluations.IndexOf(this.ChosenBuyEvaluation));
				writer.WriteAttributeString<int>("ChosenProductionEvaluationIndex", this.ProductionEvaluations.IndexOf(this.ChosenProductionEvaluation));
			}
		}
		base.WriteXml(writer);
		if (version >= 3)
		{
			writer.WriteStartElement("BuyEvaluations");
			if (this.BuyEvaluations != null)
			{
				// Count is written on the list element itself, where ReadXml reads it before
				// entering the element.
				writer.WriteAttributeString<int>("Count", this.BuyEvaluations.Count);
				for (int i = 0; i < this.BuyEvaluations.Count; i++)
				{
					Cyrotor.Xml.Serialization.IXmlSerializable buyEvaluation = this.BuyEvaluations[i];
					writer.WriteElementSerializable<Cyrotor.Xml.Serialization.IXmlSerializable>(ref buyEvaluation);
				}
			}
			else
			{
				writer.WriteAttributeString<int>("Count", 0);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("ProductionEvaluations");
			if (this.ProductionEvaluations != null)
			{
				writer.WriteAttributeString<int>("Count", this.ProductionEvaluations.Count);
				for (int j = 0; j < this.ProductionEvaluations.Count; j++)
				{
					Cyrotor.Xml.Serialization.IXmlSerializable productionEvaluation = this.ProductionEvaluations[j];
					writer.WriteElementSerializable<Cyrotor.Xml.Serialization.IXmlSerializable>(ref productionEvaluation);
				}
			}
			else
			{
				writer.WriteAttributeString<int>("Count", 0);
			}
			writer.WriteEndElement();
		}
	}
}
