/*
 * Reports infiltrated heroes being revealed. It keeps the unit GUIDs and the number of spies to
 * reveal. At construction it resolves the owner of the infiltrated city through the game's entity
 * repository service.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventInfiltratedHeroesRevealed : GameEvent
{
	public static Cyrotor.StaticString Name = new Cyrotor.StaticString("EventInfiltratedHeroesRevealed");

	public EventInfiltratedHeroesRevealed(Cyrotor.Unity.Game.Empire empire, GameEntityGUID cityInfiltratedByMe, GameEntityGUID[] unitGUIDs, int numberOfSpiesToReveal)
		: base(empire, Name)
	{
		UnitGUIDs = unitGUIDs;
		// This must be assigned before the lookup below, because the lookup reads the property
		// rather than the parameter.
		CityInfiltratedByMe = cityInfiltratedByMe;
		var gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
		var entityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
		IGameEntity entity;
		// RevealedEmpire stays null when the GUID is not in the repository or the entity found is
		// not a City, for example a GUID that resolves to a unit.
		if (entityRepositoryService.TryGetValue(CityInfiltratedByMe, out entity))
		{
			var city = entity as City;
			if (city != null)
			{
				RevealedEmpire = city.Empire;
			}
		}

		NumberOfSpiesToReveal = numberOfSpiesToReveal;
	}

	public GameEntityGUID CityInfiltratedByMe { get; private set; }

	public int NumberOfSpiesToReveal { get; private set; }

	public Empire RevealedEmpire { get; private set; }

	public GameEntityGUID[] UnitGUIDs { get; private set; }
}
