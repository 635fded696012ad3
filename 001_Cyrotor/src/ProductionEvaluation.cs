/*
 * Holds one costed option for producing in a city, tagged with a layer and the city's GUID, and
 * round-trips it as XML attributes. Refresh updates the figures and moves the evaluation back to
 * Evaluate unless it is already Validated; the constructor that takes figures goes through
 * Refresh. ReadXml reads every attribute before ReadStartElement moves past the element, and
 * WriteXml writes the same seven attribute names.
 */
using Cyrotor;
using Cyrotor.Xml.Serialization;

/// <summary>
/// One option to produce the requested item in a city, with what it costs and how long it takes.
/// </summary>
public class ProductionEvaluation : IXmlSerializable
{
	/// <summary>
	/// None until a first Refresh, Evaluate while the figures change, and Validated only once it is
	/// set through the public State setter.
	/// </summary>
	public enum EvaluationState
	{
		None,
		Evaluate,
		Validated
	}

	public ProductionEvaluation()
	{
		// The parameterless constructor, used for loading, gives an empty tag instead of null and
		// leaves State at None.
		this.LayerTag = StaticString.Empty;
	}

	public ProductionEvaluation(StaticString layerTag, GameEntityGUID cityGuid, float economicalStress, float productionScore, float productionCost, int durationInTurn)
	{
		this.LayerTag = layerTag;
		this.CityGuid = cityGuid;
		// A new evaluation starts at None, so this call always moves it to Evaluate.
		this.Refresh(economicalStress, productionScore, productionCost, durationInTurn);
	}

	public GameEntityGUID CityGuid { get; private set; }

	public int DurationInTurn { get; private set; }

	public float EconomicalStress { get; private set; }

	public StaticString LayerTag { get; private set; }

	public float ProductionCost { get; private set; }

	public float ProductionScore { get; private set; }

	public ProductionEvaluation.EvaluationState State { get; set; }

	/// <summary>
	/// A validated evaluation stays validated; any other goes back to be evaluated.
	/// </summary>
	public void Refresh(float economicalStress, float productionScore, float productionCost, int durationInTurn)
	{
		if (this.State != ProductionEvaluation.EvaluationState.Validated)
		{
			// Example: None or Evaluate becomes Evaluate, while a Validated evaluation keeps its
			// state even as its figures are overwritten.
			this.State = ProductionEvaluation.EvaluationState.Evaluate;
		}
		this.EconomicalStress = economicalStress;
		this.ProductionScore = productionScore;
		this.ProductionCost = productionCost;
		this.DurationInTurn = durationInTurn;
	}

	public void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.LayerTag = reader.GetAttribute<string>("LayerTag");
		this.CityGuid = reader.GetAttribute<ulong>("CityGuid");
		this.State = reader.GetAttribute<ProductionEvaluation.EvaluationState>("State");
		this.EconomicalStress = reader.GetAttribute<float>("EconomicalStress");
		this.ProductionScore = reader.GetAttribute<float>("ProductionScore");
		this.ProductionCost = reader.GetAttribute<float>("ProductionCost");
		this.DurationInTurn = reader.GetAttribute<int>("DurationInTurn");
		// The attributes must be read before this call, which advances the reader past the
		// element's start tag.
		reader.ReadStartElement();
	}

	public void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<StaticString>("LayerTag", this.LayerTag);
		writer.WriteAttributeString<ulong>("CityGuid", this.CityGuid);
		writer.WriteAttributeString<ProductionEvaluation.EvaluationState>("State", this.State);
		writer.WriteAttributeString<float>("EconomicalStress", this.EconomicalStress);
		writer.WriteAttributeString<float>("ProductionScore", this.ProductionScore);
		writer.WriteAttributeString<float>("ProductionCost", this.ProductionCost);
		writer.WriteAttributeString<int>("DurationInTurn", this.DurationInTurn);
	}
}
