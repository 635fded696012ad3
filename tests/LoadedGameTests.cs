namespace Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Cyrotor;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game;
    using Cyrotor.Unity.Simulation;

    using Xunit;

    /// <summary>
    /// Games loaded as the lobby loads them (a game client whose settings name the save), played on.
    /// </summary>
    [Collection("Scene")]
    public class LoadedGameTests
    {
        private readonly SceneFixture scene;

        public LoadedGameTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        [Fact]
        public void ALoadedGameWhoseAIBuysAtTheMarketPlaysOnAndItsMarketOffersWhatItDidWhenSaved()
        {
            // A world where the player's army starts in the region of the AI's city.
            string worldFilePath = Path.Combine(Path.GetTempPath(), "LoadedGameTests.World.xml");
            XDocument world = XDocument.Load(this.scene.GameClient.Settings.WorldFilePath);
            world.Root.Element("Empire").SetAttributeValue("Army", "4,5");
            world.Save(worldFilePath);
            List<GameClient> clients = new List<GameClient>();
            try
            {
                // Saved as its first turn begins, before the AI buys the mercenary on sale.
                GameClient launched = this.Launch(worldFilePath, null, clients);
                GameEntityGUID[] onSale = launched.Game.Services.GetService<ITradeManagementService>().TradableUnits.Select(tradableUnit => tradableUnit.GameEntityGUID).ToArray();
                Assert.NotEmpty(onSale);
                GameClient loaded = this.Launch(worldFilePath, this.Save(launched), clients);
                ITradeManagementService market = loaded.Game.Services.GetService<ITradeManagementService>();
                Assert.Equal(onSale, market.TradableUnits.Select(tradableUnit => tradableUnit.GameEntityGUID));

                // The AI buys it for its city, and the game plays on.
                this.scene.PlayTurn(loaded);
                Assert.Empty(market.TradableUnits);
                Assert.Equal(onSale, loaded.Game.Empires[1].GetAgency<DepartmentOfTheInterior>().MainCity.StandardUnits.Where(unit => onSale.Contains(unit.GUID)).Select(unit => unit.GUID));

                // Saved and loaded again, with the AI's money back, the market has nothing on
                // sale: the AI buys nothing and plays on.
                loaded.Game.Empires[1].SetPropertyBaseValue(DepartmentOfTheTreasury.Resources.EmpireMoney, 100f);
                GameClient reloaded = this.Launch(worldFilePath, this.Save(loaded), clients);
                Assert.Empty(reloaded.Game.Services.GetService<ITradeManagementService>().TradableUnits);
                this.scene.PlayTurn(reloaded);
            }
            finally
            {
                this.Release(clients);
                File.Delete(worldFilePath);
            }
        }

        [Fact]
        public void AnArmyOnItsWayWhenSavedGoesOnAfterALoadAsInTheGamePlayedThrough()
        {
            global::Empire empire = this.Game.Empires[0];
            Army army = this.scene.CreateArmy(empire, 1, new WorldPosition(2, 9));
            List<GameClient> clients = new List<GameClient>();
            try
            {
                Ticket ticket;
                empire.PlayerControllers.Client.PostOrder(new OrderGoTo(0, army.GUID, new WorldPosition(2, 4)), out ticket, null);
                this.scene.RunGame(() => ticket.Raised);
                WorldPosition saved = army.WorldPosition;
                string path = this.Save(this.scene.GameClient);
                this.scene.PlayTurn();

                GameClient loaded = this.Launch(this.scene.GameClient.Settings.WorldFilePath, path, clients);
                this.scene.PlayTurn(loaded);

                Assert.NotEqual(saved, army.WorldPosition);
                Assert.Equal(army.WorldPosition, ((Army)loaded.Game.Services.GetService<IGameEntityRepositoryService>()[army.GUID]).WorldPosition);
                City city = loaded.Game.Empires[0].GetAgency<DepartmentOfTheInterior>().MainCity;
                Assert.Equal(this.scene.City.GetPropertyValue(SimulationProperties.Population), city.GetPropertyValue(SimulationProperties.Population));
                Assert.Equal(this.scene.City.GetPropertyValue(SimulationProperties.CityGrowthStock), city.GetPropertyValue(SimulationProperties.CityGrowthStock));
                Assert.Equal(new[] { "PointOfInterestImprovementExtractor" }, loaded.Game.World.Regions.SelectMany(region => region.PointOfInterests).Where(pointOfInterest => pointOfInterest.PointOfInterestImprovement != null).Select(pointOfInterest => pointOfInterest.PointOfInterestImprovement.Name.ToString()));
            }
            finally
            {
                this.Release(clients);
                this.scene.Disband(army);
            }
        }

        /// <summary>
        /// Launches a game of two empires, the second played by the AI, from the world file or
        /// the save, and runs it until its turn begins.
        /// </summary>
        private GameClient Launch(string worldFilePath, string gameSaveFilePath, List<GameClient> clients)
        {
            GameClient client = new GameClient(new GameServer(new global::Game()), new GameSettings(worldFilePath, 2, new[] { 1 }, gameSaveFilePath));
            clients.Add(client);
            this.scene.RunGame(() => client.CurrentState is GameClientState_Turn_Main, client);
            return client;
        }

        private string Save(GameClient client)
        {
            string path = Path.Combine(Path.GetTempPath(), "LoadedGameTests.GameSave.xml");
            Coroutine.StartCoroutine(client.Game.Services.GetService<IGameSerializationService>().SaveGameAsync("Test", path)).RunUntilIsFinished();
            return path;
        }

        /// <summary>
        /// The scene's game is the running one again; the launched games go, with their season.
        /// </summary>
        private void Release(List<GameClient> clients)
        {
            ((GameManager)Services.GetService<Cyrotor.Unity.Game.IGameService>()).Game = this.Game;
            foreach (GameClient client in clients)
            {
                client.Dispose();
                client.GameServer.Dispose();
                client.Game.Dispose();
            }

            SimulationGlobal.AddGlobalTag(this.Game.Services.GetService<ISeasonService>().GetCurrentSeason().SeasonDefinition.SeasonType);
        }
    }
}
