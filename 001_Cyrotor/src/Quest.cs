using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A quest that an empire takes on: its definition, its state and its steps' states, the
/// progression of its steps and its variables, and who gave it.
/// </summary>
public class Quest
{
	private readonly Dictionary<StaticString, float> stepProgressionValues = new Dictionary<StaticString, float>();

	public Quest(GameEntityGUID guid, QuestDefinition questDefinition)
	{
		this.GUID = guid;
		this.QuestDefinition = questDefinition;
		this.StepStates = new QuestState[(questDefinition.Steps == null) ? 0 : questDefinition.Steps.Length];
		this.QuestVariables = new Dictionary<StaticString, QuestRegisterVariable>();
	}

	public GameEntityGUID GUID { get; private set; }

	public QuestDefinition QuestDefinition { get; private set; }

	public StaticString Name
	{
		get
		{
			return this.QuestDefinition.Name;
		}
	}

	public string Category
	{
		get
		{
			return this.QuestDefinition.Category;
		}
	}

	/// <summary>
	/// Gets or sets the bits of the empires that take the quest on.
	/// </summary>
	public int EmpireBits { get; set; }

	public QuestState QuestState { get; set; }

	public QuestState[] StepStates { get; private set; }

	public Dictionary<StaticString, QuestRegisterVariable> QuestVariables { get; private set; }

	/// <summary>
	/// Gets or sets the entity that gave the quest (a village, a point of interest...).
	/// </summary>
	public GameEntityGUID QuestGiverGUID { get; set; }

	/// <summary>
	/// Gets the tile of the entity that gave the quest; invalid when it has none.
	/// </summary>
	public WorldPosition GetQuestGiverPosition()
	{
		IGameEntity questGiver;
		IGameEntityRepositoryService repository = Services.GetService<Cyrotor.Unity.Game.IGameService>().Game.Services.GetService<IGameEntityRepositoryService>();
		if (this.QuestGiverGUID.IsValid && repository.TryGetValue(this.QuestGiverGUID, out questGiver) && questGiver is IGameEntityWithWorldPosition)
		{
			return ((IGameEntityWithWorldPosition)questGiver).WorldPosition;
		}
		return WorldPosition.Invalid;
	}

	/// <summary>
	/// Gets how far the quest's behaviour has brought a step; no behaviour runs here, so none has
	/// moved.
	/// </summary>
	public float GetStepProgressionValueByName(StaticString stepName)
	{
		float value;
		this.stepProgressionValues.TryGetValue(stepName, out value);
		return value;
	}

	public QuestStepProgressionRange GetStepProgressionRangeByName(StaticString stepName)
	{
		return System.Array.Find(this.QuestDefinition.Steps, (QuestStep step) => step.Name == stepName).ProgressionRange;
	}
}
