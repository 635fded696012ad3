using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml.Serialization;

/// <summary>
/// The AI of a game: an AI player for each major empire that the AI plays, and the helper
/// services that hold the AI's view of the game. The client's main state ticks it once a frame:
/// as a turn begins, the AI's view is refreshed and each AI player evaluates its needs; then its
/// tickables (the commanders' missions) are ticked until none needs a tick, and only then may the
/// player end the turn. The AI players' blackboards are saved with the game.
/// </summary>
public class AIScheduler : GameAncillary, IService, IXmlSerializable
{
	private readonly Game game;

	private readonly List<AIPlayer> aiPlayers = new List<AIPlayer>();

	private AIDataRepositoryAIHelper aiDataRepository;

	private TickableRepositoryAIHelper tickableRepository;

	private ServiceContainer services;

	private int turn = -1;

	public AIScheduler(Game game)
	{
		this.game = game;
	}

	/// <summary>
	/// Gets the helper services of the AI that runs.
	/// </summary>
	public static IServiceContainer Services { get; private set; }

	public IEnumerable<AIPlayer> AIPlayers
	{
		get
		{
			return this.aiPlayers;
		}
	}

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		yield return base.BindService<IGameEntityRepositoryService>(serviceContainer, (IGameEntityRepositoryService service) => this.aiDataRepository = new AIDataRepositoryAIHelper(service));
		yield return base.BindService<IEndTurnService>(serviceContainer, (IEndTurnService service) => service.RegisterCanExecuteValidator(this.IsAITurnOver));
		this.aiDataRepository.RegisterAIDataType(typeof(Army), typeof(AIData_Army));
		this.aiDataRepository.RegisterAIDataType(typeof(City), typeof(AIData_City));
		this.aiDataRepository.RegisterAIDataType(typeof(Unit), typeof(AIData_Unit));
		this.tickableRepository = new TickableRepositoryAIHelper();
		this.services = new ServiceContainer();
		this.services.AddService<IAIDataRepositoryAIHelper>(this.aiDataRepository);
		this.services.AddService<ITickableRepositoryAIHelper>(this.tickableRepository);
		AIScheduler.Services = this.services;
		serviceContainer.AddService<AIScheduler>(this);
	}

	/// <summary>
	/// Begins the AI's turn if the game's turn changed, then ticks the tickables that need it.
	/// </summary>
	public void Tick()
	{
		AIScheduler.Services = this.services;
		if (this.turn != this.game.Turn)
		{
			this.turn = this.game.Turn;
			this.BeginTurn();
		}
		this.tickableRepository.Tick();
	}

	public void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("AIScheduler");
		for (int index = 0; index < count; index++)
		{
			AIPlayer aiPlayer = new AIPlayer(this.game.Empires[reader.GetAttribute<int>("EmpireIndex")]);
			reader.ReadElementSerializable(ref aiPlayer);
			this.aiPlayers.Add(aiPlayer);
		}
		reader.ReadEndElement("AIScheduler");
	}

	public void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("Count", this.aiPlayers.Count);
		foreach (AIPlayer aiPlayer in this.aiPlayers)
		{
			IXmlSerializable value = aiPlayer;
			writer.WriteElementSerializable(ref value);
		}
	}

	protected override void Releasing()
	{
		foreach (AIPlayer aiPlayer in this.aiPlayers)
		{
			aiPlayer.Release();
		}
		this.aiPlayers.Clear();
		if (AIScheduler.Services == this.services)
		{
			AIScheduler.Services = null;
		}
		base.Releasing();
	}

	/// <summary>
	/// Gives each major empire that the AI plays its AI player (one read from a save is kept),
	/// refreshes the AI's view, and lets each AI player evaluate its needs.
	/// </summary>
	private void BeginTurn()
	{
		foreach (AIPlayer aiPlayer in this.aiPlayers.Where((AIPlayer match) => !match.Empire.IsControlledByAI).ToArray())
		{
			aiPlayer.Release();
			this.aiPlayers.Remove(aiPlayer);
		}
		foreach (MajorEmpire empire in this.game.Empires.OfType<MajorEmpire>())
		{
			if (empire.IsControlledByAI && !this.aiPlayers.Any((AIPlayer match) => match.Empire == empire))
			{
				this.aiPlayers.Add(new AIPlayer(empire));
				Diagnostics.Log("[AI] The AI plays {0}.", empire.Name);
			}
		}
		this.aiDataRepository.Refresh();
		foreach (AIPlayer aiPlayer in this.aiPlayers)
		{
			aiPlayer.BeginTurn();
		}
		this.tickableRepository.BeginTurn();
	}

	private bool IsAITurnOver()
	{
		return this.turn == this.game.Turn && this.tickableRepository.IsIdle;
	}
}
