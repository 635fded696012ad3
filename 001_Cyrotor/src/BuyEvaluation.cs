/*
 * Holds one candidate for buying an item out with dust in a given city and turns its cost, turn
 * gain and distance into a buyout score. EvaluableMessage creates or refreshes these through
 * Refresh, keyed by city and layer tag, and scoring callers then run ComputeFinalBuyoutScore with
 * the parent interest and the account balance. State records whether the candidate is still being
 * evaluated, was purchased or was cancelled. The shared MaxTurnGain ceiling is read once from the
 * runtime registry, and every instance uses it to normalise turn gain. Instances are saved and
 * loaded as version-1 XML attributes.
 */
using System;
using Cyrotor;
using Cyrotor.Xml.Serialization;

[Diagnostics.TagAttribute("AI")]
public class BuyEvaluation : IXmlSerializable
{
	public enum EvaluationState
	{
		None,
		Evaluate,
		Purchased,
		Cancelled
	}

	/// <summary>
	/// Ceiling for turn gain, shared by all instances and set by the static constructor. Gains
	/// above it count the same as gains equal to it.
	/// </summary>
	public static float MaxTurnGain;

	public float BuyoutFinalScore
	{
		get;
		protected set;
	}

	public GameEntityGUID CityGuid
	{
		get;
		protected set;
	}

	public float Distance
	{
		get;
		protected set;
	}

	public float DustCost
	{
		get;
		protected set;
	}

	public StaticString LayerTag
	{
		get;
		protected set;
	}

	/// <summary>
	/// Public setter so the owning EvaluableMessage can mark a candidate Purchased, Cancelled or
	/// None.
	/// </summary>
	public BuyEvaluation.EvaluationState State
	{
		get;
		set;
	}

	public GameEntityGUID TradableUID
	{
		get;
		protected set;
	}

	public int TurnGain
	{
		get;
		protected set;
	}

	static BuyEvaluation()
	{
		BuyEvaluation.MaxTurnGain = Cyrotor.Unity.Runtime.Runtime.Registry.GetValue<float>("AI/BuyoutBoundaries/AIMaxTurnGain");
	}

	/// <summary>
	/// Parameterless constructor used before ReadXml fills the fields. CityGuid 0 and an empty
	/// LayerTag mean the candidate is not yet bound to a city or layer.
	/// </summary>
	public BuyEvaluation()
	{
		this.CityGuid = 0uL;
		this.BuyoutFinalScore = 0f;
		this.LayerTag = StaticString.Empty;
	}

	public BuyEvaluation(StaticString layerTag, float dustCost, int turnGain, float distance, GameEntityGUID cityGuid, GameEntityGUID tradableUID)
	{
		this.CityGuid = cityGuid;
		this.BuyoutFinalScore = 0f;
		this.LayerTag = layerTag;
		// Refresh sets State to Evaluate, because a new instance starts at None and not at
		// Purchased.
		this.Refresh(dustCost, turnGain, distance, tradableUID);
	}

	public void ComputeFinalBuyoutScore(float parentInterest, float moneyInAccount)
	{
		// A turn gain of 1 or less, or an empty or negative balance, gives a score of -1 with no
		// further work.
		if (this.TurnGain <= 1 || moneyInAccount <= 0f)
		{
			this.BuyoutFinalScore = -1f;
			return;
		}
		// Example: TurnGain 5, MaxTurnGain 10, DustCost 200 and 400 in the account give
		// turnGainRatio 0.5, costRatio 0.5 and gainBoost 0. A Distance of 0.4 then gives
		// distanceBoost 0.1.
		float turnGainRatio = Math.Min((float)this.TurnGain, BuyEvaluation.MaxTurnGain) / BuyEvaluation.MaxTurnGain;
		Diagnostics.Assert(turnGainRatio >= 0f && turnGainRatio <= 1f);
		// When the price exceeds the balance, the cost ratio is capped at 1 so that gainBoost
		// stays in the range -0.25 to 0.25.
		float costRatio = (this.DustCost > moneyInAccount) ? 1f : (this.DustCost / moneyInAccount);
		Diagnostics.Assert(costRatio >= 0f && costRatio <= 1f);
		float gainBoost = (turnGainRatio - costRatio) / 4f;
		Diagnostics.Assert(this.Distance >= -1f && this.Distance <= 1f);
		float distanceBoost = this.Distance / 4f;
		// The parent interest is boosted by distance first, and that result is then boosted by the
		// gain.
		this.BuyoutFinalScore = AILayer.Boost(AILayer.Boost(parentInterest, distanceBoost), gainBoost);
	}

	public void Refresh(float dustCost, int turnGain, float distance, GameEntityGUID tradableGUID)
	{
		// A purchased candidate keeps its Purchased state through refreshes. Any other state,
		// Cancelled included, goes back to Evaluate.
		if (this.State != BuyEvaluation.EvaluationState.Purchased)
		{
			this.State = BuyEvaluation.EvaluationState.Evaluate;
		}
		this.Distance = distance;
		Diagnostics.Assert(this.Distance >= -1f && this.Distance <= 1f);
		this.DustCost = dustCost;
		this.TurnGain = turnGain;
		this.TradableUID = tradableGUID;
	}

	public virtual void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		if (version >= 1)
		{
			this.Distance = reader.GetAttribute<float>("Distance");
			// The string attribute is converted to StaticString when it is assigned.
			this.LayerTag = reader.GetAttribute<string>("LayerTag");
			this.State = reader.GetAttribute<BuyEvaluation.EvaluationState>("State");
			this.DustCost = reader.GetAttribute<float>("DustCost");
			this.BuyoutFinalScore = reader.GetAttribute<float>("BuyoutFinalScore");
			this.CityGuid = reader.GetAttribute<ulong>("CityGuid");
			this.TradableUID = reader.GetAttribute<ulong>("TradableUID");
			this.TurnGain = reader.GetAttribute<int>("TurnGain");
			// Moves the reader past this element after its attributes have been read.
			reader.ReadStartElement();
		}
	}

	public override string ToString()
	{
		return string.Format("State: {0}, Cost: {1}, Buyout final score: {2}, Turn gain: {3}", new object[]
		{
			this.State,
			this.DustCost.ToString("0.000"),
			this.BuyoutFinalScore.ToString("0.000"),
			this.TurnGain
		});
	}

	public virtual void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		// The written version is 1, and ReadXml reads attributes only when version is 1 or higher.
		int version = writer.WriteVersionAttribute(1);
		if (version >= 1)
		{
			writer.WriteAttributeString<float>("Distance", this.Distance);
			writer.WriteAttributeString<StaticString>("LayerTag", this.LayerTag);
			writer.WriteAttributeString<BuyEvaluation.EvaluationState>("State", this.State);
			writer.WriteAttributeString<float>("DustCost", this.DustCost);
			writer.WriteAttributeString<float>("BuyoutFinalScore", this.BuyoutFinalScore);
			writer.WriteAttributeString<ulong>("CityGuid", this.CityGuid);
			writer.WriteAttributeString<ulong>("TradableUID", this.TradableUID);
			writer.WriteAttributeString<int>("TurnGain", this.TurnGain);
		}
	}
}
