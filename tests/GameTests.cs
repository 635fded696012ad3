/*
 * Checks turn processing and the entity registry of the launched game. Turn upkeep is read from
 * the fixture's per-turn city snapshots, and razing from one played turn on the second empire. The
 * agency turn handlers come from a reflection lookup by name prefix, and the registry is exercised
 * through GUID generation, registration, typed lookup and removal.
 */
namespace Tests
{
    using System.Linq;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game;

    using Xunit;

    [Collection("Scene")]
    public class GameTests
    {
        private readonly SceneFixture scene;

        public GameTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        [Fact]
        public void TurnsRunTheCityUpkeep()
        {
            // Snapshots of four consecutive turns, with index 0 the earliest.
            SceneFixture.CitySnapshot[] turns = this.scene.Turns.Take(4).ToArray();

            // Growth: 2 the first turn (one inhabitant, no worker yet), then 5 a turn; the
            // second inhabitant comes at 10.
            Assert.Equal(new[] { 0f, 2f, 7f, 12f }, turns.Select(turn => turn.GrowthStock));
            // Worked through: 2 + 5 = 7 and 7 + 5 = 12, so the stock passes 10 by the fourth
            // snapshot, where population goes from 1 to 2.
            Assert.Equal(new[] { 1f, 1f, 1f, 2f }, turns.Select(turn => turn.Population));

            // Ownership grows by a quarter a turn; the militia fills the share of its three slots
            // that the ownership allows.
            Assert.Equal(new[] { 0.75f, 1f, 1f, 1f }, turns.Select(turn => turn.Ownership));
            // The militia count rises by one a turn until its three slots are full.
            Assert.Equal(new[] { 1, 2, 3, 3 }, turns.Select(turn => turn.MilitiaUnits));

            // The wounded unit heals 18 a turn (a tenth of 120, half again in a garrison) and
            // gains 2 experience a turn.
            Assert.Equal(new[] { 68f, 86f, 104f }, turns.Skip(1).Select(turn => turn.Health));
            Assert.Equal(new[] { 0f, 2f, 4f, 6f }, turns.Select(turn => turn.Experience));
        }

        [Fact]
        public void TheServerDestroysARazedCityOnceItsGarrisonLeftInANewArmy()
        {
            global::Game game = this.scene.GameClient.Game;
            Empire empire = game.Empires[1];
            City city = empire.GetAgency<DepartmentOfTheInterior>().MainCity;
            Unit unit = city.StandardUnits[0];
            Region region = city.Region;
            int armies = empire.GetAgency<DepartmentOfDefense>().Armies.Count;
            // Tagging the city as razed, with razing due next turn, makes the single PlayTurn
            // below carry it out.
            city.SimulationObject.Tags.AddTag(City.TagCityStatusRazed);
            city.TurnWhenToProceedWithRazing = game.Turn + 1;

            this.scene.PlayTurn();

            // Afterwards the empire has no city, the city's GUID is gone from the repository, and
            // exactly one new army holds the garrison's unit on a position of the old region,
            // which no longer has a city.
            Assert.Empty(empire.GetAgency<DepartmentOfTheInterior>().Cities);
            Assert.False(game.Services.GetService<IGameEntityRepositoryService>().Contains(city.GUID));
            Army army = empire.GetAgency<DepartmentOfDefense>().Armies.Last();
            Assert.Equal(armies + 1, empire.GetAgency<DepartmentOfDefense>().Armies.Count);
            Assert.Same(unit, army.StandardUnits.Single());
            Assert.Contains(army.WorldPosition, region.WorldPositions);
            Assert.Null(region.City);
        }

        [Fact]
        public void EachAgencyTurnMethodIsFoundByName()
        {
            string[] prefixes = { "GameClientState_Turn_Begin_", "GameClient_Turn_Begin_", "GameClientState_Turn_End_", "GameClient_Turn_End_", "GameServerState_Turn_Begin_", "GameServer_Turn_Begin_", "GameServerState_Turn_Ended_", "GameServer_Turn_Ended_" };
            // Methods of both agencies are matched against all eight prefixes, covering client and
            // server at turn begin and end, and their names are pooled into one array.
            string[] found = AgencyTurnMethods.Find(typeof(DepartmentOfTheInterior), prefixes).Concat(AgencyTurnMethods.Find(typeof(DepartmentOfDefense), prefixes)).Select(method => method.Name).ToArray();

            // In ordinal order, "GameClientState_" sorts before "GameClient_" because 'S' (0x53)
            // is below '_' (0x5F); this sets the order of the expected list.
            Assert.Equal(
                new[]
                {
                    "GameClientState_Turn_Begin_RefreshDefensiveTowerPower", "GameClientState_Turn_Begin_UpdateMilitia", "GameClientState_Turn_Begin_UpdateOwnership",
                    "GameClientState_Turn_End_CleanUnitDesignDatabase", "GameClientState_Turn_End_PopulationBuyoutCooldown", "GameClientState_Turn_End_UnitExperiencePerTurnGain", "GameClientState_Turn_End_UnitHealthPerTurnGain", "GameClientState_Turn_End_UpdatePillage",
                    "GameClient_Turn_End_ComputeCityDefensePoint", "GameClient_Turn_End_ComputeCityPopulation", "GameClient_Turn_End_ComputeRoundUpProgress",
                    "GameServerState_Turn_Begin_DestroyRazedCities", "GameServerState_Turn_Begin_UpdateMilitiaUnits",
                    "GameServerState_Turn_Ended_ExecutePendingDistrictConstruction", "GameServerState_Turn_Ended_ExecutePendingExtension",
                    "GameServer_Turn_Ended_CheckRoundUpExecution",
                },
                found.OrderBy(name => name, System.StringComparer.Ordinal));
        }

        [Fact]
        public void TheEntityRegistryHandsOutUniqueGuidsAndFindsWhatWasRegistered()
        {
            global::Game game = this.scene.GameClient.Game;
            IGameEntityRepositoryService repository = game.Services.GetService<IGameEntityRepositoryService>();
            IFastTravelNodeRepositoryService fastTravelNodes = game.Services.GetService<IFastTravelNodeRepositoryService>();
            GameEntityGUID first = repository.GenerateGUID();
            GameEntityGUID second = repository.GenerateGUID();
            Assert.NotEqual(first, second);
            // A generated GUID is not registered until an entity carrying it is passed to
            // Register.
            Assert.False(repository.Contains(first));

            CreepingNode node = new CreepingNode(first, game.Empires[0], null);
            repository.Register(node);
            // Registering the same entity a second time throws ArgumentException.
            Assert.Throws<System.ArgumentException>(() => repository.Register(node));

            CreepingNode found;
            Assert.True(repository.TryGetValue(first, out found));
            Assert.Same(node, found);
            City notACity;
            // TryGetValue is typed: the GUID holds a CreepingNode, so asking for a City fails.
            Assert.False(repository.TryGetValue(first, out notACity));
            IFastTravelNodeGameEntity foundNode;
            // The node registered with the entity repository is also found by the fast travel node
            // repository, and unregistering it removes it from both.
            Assert.True(fastTravelNodes.TryGetNode(first, out foundNode));

            repository.Unregister(first);
            Assert.False(repository.Contains(first));
            Assert.False(fastTravelNodes.TryGetNode(first, out foundNode));
        }
    }
}
