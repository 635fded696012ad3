/*
 * Drives the shared scene's running game through its services: a kaiju's regional effect, kaiju
 * techs with taming, a booster's lifetime, research prerequisites, a technology exchange contract,
 * and saving and loading. Every test sees the same game, so several of them put back what they
 * change before they end: the empire's money, their event listeners, the kaiju's registration, the
 * game service's game and the global season tag. Work done on the server is waited for with
 * RunGame, which fails after 100 frames. The Describe helpers flatten empires, garrisons,
 * simulation objects, contracts and the entity registry into text, so that a saved game and its
 * reload can be compared as strings.
 */
namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using Cyrotor;
    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.Simulation;

    using Xunit;

    /// <summary>
    /// The collection fixture makes one SceneFixture, with one loaded scene and game, shared by
    /// every class in the "Scene" collection.
    /// </summary>
    [Collection("Scene")]
    public class ServicesTests
    {
        private readonly SceneFixture scene;

        public ServicesTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// The property is itself named Game, so its type must be written with global:: to reach
        /// the top-level Game class.
        /// </summary>
        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        /// <summary>
        /// Single throws unless the game holds exactly one KaijuEmpire.
        /// </summary>
        private Kaiju Kaiju
        {
            get
            {
                return this.Game.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
            }
        }

        [Fact]
        public void AKaijusRegionalEffectReachesTheUnitsOfItsRegionAndLeavesWithIt()
        {
            IGameEntityRepositoryService repository = this.Game.Services.GetService<IGameEntityRepositoryService>();
            IRegionalEffectsService regionalEffects = this.Game.Services.GetService<IRegionalEffectsService>();
            Kaiju kaiju = this.Kaiju;
            Unit monster = kaiju.KaijuGarrison.StandardUnits[0];
            // This is the first army, of any empire, whose tile lies outside the kaiju's region.
            // First throws if every army stands inside it.
            Army outside = this.Game.Empires.SelectMany(empire => empire.GetAgency<DepartmentOfDefense>().Armies).First(army => !kaiju.Region.ContainsWorldPosition(army.WorldPosition));

            // Registered at turn begin: the kaiju's region holds its effect, which the garrison
            // there takes; its units gain one more experience a turn. An army outside takes nothing.
            Assert.True(regionalEffects.IsEntityAffectedByProvider(kaiju.KaijuGarrison.GUID, kaiju.GUID));
            Assert.Equal(new[] { kaiju.Region }, regionalEffects.GetRegionsAffectedByProvider(kaiju.GUID));
            Assert.Equal(3f, monster.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn));
            Assert.Empty(outside.GetRegionalEffects());
            // Without the effect, the base gain is 2 a turn. The kaiju's garrison shows 3, one
            // more.
            Assert.Equal(2f, outside.StandardUnits[0].GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn));

            // The kaiju leaves the game: its effects go.
            repository.Unregister(kaiju);
            // Unregistering takes the effects off at once, with no frame run in between.
            Assert.Empty(kaiju.KaijuGarrison.GetRegionalEffects());
            Assert.Equal(0, kaiju.Region.Effects.Count);
            Assert.Equal(2f, monster.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn));

            // Back, it registers them again through the server.
            repository.Register(kaiju);
            // Registering again does not put them back at once: the server has to run first, so
            // frames are run until the garrison holds an effect.
            this.scene.RunGame(() => kaiju.KaijuGarrison.GetRegionalEffects().Any());
            Assert.Equal(3f, monster.GetPropertyValue(SimulationProperties.UnitExperienceGainPerTurn));
        }

        [Fact]
        public void AKaijuTechnologyIsUnlockedInTheResearchPanelForItsCostThenGainedWithATamedKaijuAndLostWithIt()
        {
            MajorEmpire empire = (MajorEmpire)this.Game.Empires[0];
            Kaiju kaiju = this.Kaiju;
            DepartmentOfKaijuTechs kaijuTechs = empire.GetAgency<DepartmentOfKaijuTechs>();
            KaijuTechnologyDefinition strength = (KaijuTechnologyDefinition)Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>().GetValue("KaijuTechnologyDefinitionKaijuStrength");
            // This is the starting money. For example, with 100: the unlock leaves 80, taming
            // leaves 70, shown as 140 while the kaiju is tamed, and setting it free shows 70
            // again.
            float money = empire.GetPropertyValue("EmpireMoney");

            // The kaiju screen's button opens the research panel, where the technology, clicked, is
            // refused while the empire cannot pay it, then unlocked for its cost; it needs a tamed
            // kaiju.
            IGuiService gui = Services.GetService<IGuiService>();
            MetaPanelKaiju screen = gui.GetGuiPanel<MetaPanelKaiju>();
            KaijuResearchModalPanel research = gui.GetGuiPanel<KaijuResearchModalPanel>();
            screen.Show(kaiju);
            AgeControlButton researchButton = screen.GetComponentsInChildren<KaijuMonsterPanel>().Single().GetComponentsInChildren<AgeControlButton>().Single();
            researchButton.Activate();
            Assert.True(research.IsVisible);
            TechnologyFrame frame = research.KaijuUnlocksFrame.TechnologiesContainer.GetChildren<TechnologyFrame>(false).Single();
            Assert.Same(strength, frame.Technology);
            // 19 is one short of the 20 that the unlock takes (money - 20 below).
            empire.SetPropertyBaseValue("EmpireMoney", 19f);
            frame.Button.Activate();
            Assert.Equal(19f, empire.GetPropertyValue("EmpireMoney"));
            // A refused click leaves the money unchanged and dims the frame to half alpha. A
            // successful one shows it fully.
            Assert.Equal(0.5f, frame.AgeTransform.Alpha);
            empire.SetPropertyBaseValue("EmpireMoney", money);
            frame.Button.Activate();
            Assert.Equal(1f, frame.AgeTransform.Alpha);
            Assert.Equal(money - 20f, empire.GetPropertyValue("EmpireMoney"));
            // Unlocked is not owned: the technology is only owned while the empire holds a tamed
            // kaiju.
            Assert.DoesNotContain(strength, kaijuTechs.OwnedKaijuTechs);
            // The same button closes the panel again.
            researchButton.Activate();
            Assert.False(research.IsVisible);
            screen.Hide(true);

            // An order that the empire cannot pay is refused.
            Ticket ticket;
            // An instant cost of 1000 in EmpireMoney, beyond what the empire holds.
            OrderTameKaiju tooDear = new OrderTameKaiju(empire.Index, kaiju) { TameCost = new IConstructionCost[] { new CustomConstructionCost { XmlSerializableResourceName = "EmpireMoney", Formula = "1000", Instant = true } } };
            empire.PlayerControllers.Client.PostOrder(tooDear, out ticket, null);
            // Raised turns true once the server has answered the order. The refusal comes at
            // preprocessing, so the kaiju stays wild.
            this.scene.RunGame(() => ticket.Raised);
            Assert.Equal(PostOrderResponse.PreprocessHasFailed, ticket.Result);
            Assert.False(kaiju.IsTamed());

            // The cost of 10 brings the total spent to 30: 20 for the unlock and 10 for taming.
            OrderTameKaiju order = new OrderTameKaiju(empire.Index, kaiju) { TameCost = new IConstructionCost[] { new CustomConstructionCost { XmlSerializableResourceName = "EmpireMoney", Formula = "10", Instant = true } } };
            empire.PlayerControllers.Client.PostOrder(order);
            this.scene.RunGame(() => kaiju.IsTamed());
            Assert.Same(empire, kaiju.Empire);
            Assert.Contains(strength, kaijuTechs.OwnedKaijuTechs);
            // While the kaiju is tamed, the money shows twice what is left after the 30 spent.
            Assert.Equal((money - 30f) * 2f, empire.GetPropertyValue("EmpireMoney"));

            // Set free, it goes back to the wild.
            empire.PlayerControllers.Client.PostOrder(new OrderUntameKaiju(kaiju));
            this.scene.RunGame(() => !kaiju.IsTamed());
            Assert.DoesNotContain(strength, kaijuTechs.OwnedKaijuTechs);
            Assert.Equal(money - 30f, empire.GetPropertyValue("EmpireMoney"));
            // The money is put back, and the test waits until the kaiju's region holds its effects
            // again, so later tests find the kaiju as it was when wild.
            empire.SetPropertyBaseValue("EmpireMoney", money);
            this.scene.RunGame(() => kaiju.Region.Effects.Count > 0);
        }

        [Fact]
        public void ABoosterLastsItsTurnsThenEndsWithItsEvents()
        {
            City city = this.scene.City;
            DepartmentOfPlanificationAndDevelopment planification = this.Game.Empires[0].GetAgency<DepartmentOfPlanificationAndDevelopment>();
            BoosterDefinition fortify = Databases.GetDatabase<BoosterDefinition>().GetValue("BoosterFortify");
            List<string> events = new List<string>();
            System.EventHandler<EventRaiseEventArgs> listener = (sender, e) => events.Add(e.RaisedEvent.EventName);
            Services.GetService<IEventService>().EventRaise += listener;
            // The listener is removed in finally, so it stops collecting from the process-wide
            // event service even when an assertion fails.
            try
            {
                Booster booster = planification.ActivateBooster(fortify, city.GUID);
                // Fortify lasts two turns and raises the city's defense recovery from 10 to 20
                // while active. Its activation and start events are raised during ActivateBooster
                // itself.
                Assert.Equal(2, booster.RemainingTime);
                Assert.Equal(20f, city.GetPropertyValue("CityDefensePointRecoveryPerTurn"));
                Assert.Equal(new[] { "EventBoosterActivated", "EventBoosterStarted" }, events.Where(name => name.StartsWith("EventBooster")));

                // After one turn the booster is still the only active one. After the second it has
                // ended, and the recovery is back at 10.
                this.scene.PlayTurn();
                Assert.Same(booster, planification.GetActiveBoosters().Single());

                this.scene.PlayTurn();
                Assert.Empty(planification.GetActiveBoosters());
                Assert.Equal(10f, city.GetPropertyValue("CityDefensePointRecoveryPerTurn"));
                Assert.Equal("EventBoosterEnded", events.Last(name => name.StartsWith("EventBooster")));
            }
            finally
            {
                Services.GetService<IEventService>().EventRaise -= listener;
            }
        }

        [Fact]
        public void ATechnologyIsRefusedBeforeItsPrerequisiteAndResearchedAfter()
        {
            // The second empire's: the player's researches Masonry through its technology list.
            DepartmentOfScience science = this.Game.Empires[1].GetAgency<DepartmentOfScience>();
            IDatabase<DepartmentOfScience.ConstructibleElement> technologies = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>();
            DepartmentOfScience.ConstructibleElement masonry = technologies.GetValue("TechnologyDefinitionMasonry");
            DepartmentOfScience.ConstructibleElement architecture = technologies.GetValue("TechnologyDefinitionArchitecture");
            Assert.Equal(1, DepartmentOfScience.GetTechnologyEraNumber(masonry));

            // Architecture is refused while Masonry is unresearched and stays Available. Once
            // Masonry is in, it is accepted, and a second unlock of an already researched
            // technology returns false.
            Assert.False(science.UnlockTechnology(architecture));
            Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Available, science.GetTechnologyState(architecture));
            Assert.True(science.UnlockTechnology(masonry));
            Assert.True(science.UnlockTechnology(architecture));
            Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Researched, science.GetTechnologyState(architecture));
            Assert.False(science.UnlockTechnology(architecture));
        }

        [Fact]
        public void ASignedTechnologyExchangeGivesTheOtherEmpireTheTechnology()
        {
            Empire provider = this.Game.Empires[1];
            Empire receiver = this.Game.Empires[0];
            DepartmentOfScience.ConstructibleElement pottery = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>().GetValue("TechnologyDefinitionPottery");
            // The provider researches Pottery first, so it has the technology to give.
            provider.GetAgency<DepartmentOfScience>().UnlockTechnology(pottery);
            IDiplomacyControl diplomacy = this.Game.Services.GetService<IDiplomacyControl>();
            IDiplomaticContractRepositoryControl contracts = this.Game.Services.GetService<IDiplomaticContractRepositoryControl>();
            List<DiplomaticContractState> states = new List<DiplomaticContractState>();
            System.EventHandler<EventRaiseEventArgs> listener = (sender, e) =>
            {
                EventDiplomaticContractStateChange change = e.RaisedEvent as EventDiplomaticContractStateChange;
                if (change != null)
                {
                    states.Add(change.DiplomaticContract.State);
                }
            };
            Services.GetService<IEventService>().EventRaise += listener;
            try
            {
                DiplomaticContract contract = new DiplomaticContract(this.Game.Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), receiver, provider);
                contracts.Register(contract);
                DiplomaticTermTechnologyExchangeDefinition definition = (DiplomaticTermTechnologyExchangeDefinition)Databases.GetDatabase<DiplomaticTermDefinition>().GetValue("DiplomaticTermTechnologyExchange");
                ((IDiplomaticContractManagement)contract).ApplyDiplomaticTermChange(new DiplomaticTermChange(CollectionChangeAction.Add, new DiplomaticTermTechnologyExchange(definition, receiver, provider, receiver, (TechnologyDefinition)pottery)));
                Assert.Single(contract.Terms);
                // A proposed contract changes nothing: the receiver still only has Pottery as
                // Available.
                diplomacy.SetDiplomaticContractState(contract, DiplomaticContractState.Proposed);
                Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Available, receiver.GetAgency<DepartmentOfScience>().GetTechnologyState(pottery));

                // Signing applies the exchange: the receiver gains Pottery and the provider keeps
                // it. The listener has seen both state changes, in order.
                diplomacy.SetDiplomaticContractState(contract, DiplomaticContractState.Signed);
                Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Researched, receiver.GetAgency<DepartmentOfScience>().GetTechnologyState(pottery));
                Assert.Equal(DepartmentOfScience.ConstructibleElement.State.Researched, provider.GetAgency<DepartmentOfScience>().GetTechnologyState(pottery));
                Assert.Equal(new[] { DiplomaticContractState.Proposed, DiplomaticContractState.Signed }, states);
            }
            finally
            {
                Services.GetService<IEventService>().EventRaise -= listener;
            }
        }

        [Fact]
        public void AGameSavedThenLoadedFromItsSaveHasTheSameState()
        {
            global::Game game = this.Game;
            string path = Path.Combine(Path.GetTempPath(), "ServicesTests.GameSave.xml");
            // Running the coroutine until it finishes makes the save complete before the load
            // starts.
            Coroutine.StartCoroutine(game.Services.GetService<IGameSerializationService>().SaveGameAsync("Test", path)).RunUntilIsFinished();

            // The lobby's way: a game client whose settings name the save.
            GameManager gameManager = (GameManager)Services.GetService<Cyrotor.Unity.Game.IGameService>();
            GameClient client = new GameClient(new GameServer(new global::Game()), new GameSettings(this.scene.GameClient.Settings.WorldFilePath, 2, new int[0], path));
            global::Game loaded = client.Game;
            try
            {
                // Only the new client is updated, up to 100 frames, until the loaded game has
                // empires and every empire has a client controller. The assertions that follow
                // fail if this never happens within those frames.
                for (int frame = 0; frame < 100 && !(loaded.Empires.Length > 0 && loaded.Empires.All(empire => empire.PlayerControllers.Client != null)); frame++)
                {
                    client.Update();
                }

                Assert.Equal(game.Turn, loaded.Turn);
                Assert.Equal(game.Empires.Select(Describe), loaded.Empires.Select(Describe));
                // The registry is compared by the types and GUIDs of its garrisons, districts and
                // kaiju, and the contracts by their GUIDs, states and terms.
                Assert.Equal(Describe(game.Services.GetService<IGameEntityRepositoryService>()), Describe(loaded.Services.GetService<IGameEntityRepositoryService>()));
                Assert.Equal(Describe(game.Services.GetService<IDiplomaticContractRepositoryService>()), Describe(loaded.Services.GetService<IDiplomaticContractRepositoryService>()));
                Assert.Equal(game.Services.GetService<IKaijuTechsService>().GetResearchedTechs(), loaded.Services.GetService<IKaijuTechsService>().GetResearchedTechs());
                Kaiju kaiju = loaded.Empires.OfType<KaijuEmpire>().Single().GetAgency<KaijuCouncil>().Kaiju;
                // The reloaded kaiju must point at the loaded world's region with the same index,
                // not at a region of the scene's world. Its garrison must point back at it.
                Assert.Same(loaded.World.Regions[this.Kaiju.Region.Index], kaiju.Region);
                Assert.Same(kaiju, kaiju.KaijuGarrison.Kaiju);
            }
            finally
            {
                // The scene's game is made the game service's game again. Then the client, its
                // server and the loaded game are disposed.
                gameManager.Game = game;
                client.Dispose();
                client.GameServer.Dispose();
                loaded.Dispose();
                // SimulationGlobal is static and shared by both games, so the scene's current
                // season type is added back as a global tag.
                SimulationGlobal.AddGlobalTag(game.Services.GetService<ISeasonService>().GetCurrentSeason().SeasonDefinition.SeasonType);
            }
        }

        [Fact]
        public void ASaveThatCannotBeReadInFullIsRefusedWithALoggedError()
        {
            string path = Path.Combine(Path.GetTempPath(), "ServicesTests.NotXml.xml");
            string partial = Path.Combine(Path.GetTempPath(), "ServicesTests.Partial.xml");
            // One file is cut off in the middle of an element. The other is well-formed, but its
            // Game element holds only World and GameEntityRepository.
            File.WriteAllText(path, "<GameSave><Game");
            File.WriteAllText(partial, "<GameSave><Game Turn=\"1\"><World /><GameEntityRepository /></Game></GameSave>");
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Console output is captured to read the logged errors. It is restored in finally,
            // even if an assertion throws, and the log is checked only after that.
            Console.SetOut(log);
            try
            {
                GameSaveDescriptor gameSaveDescriptor;
                Assert.False(this.Game.Services.GetService<IGameSerializationService>().TryExtractGameSaveDescriptorFromFile(path, out gameSaveDescriptor));
                // On failure, the out descriptor is left null.
                Assert.Null(gameSaveDescriptor);
                Assert.False(this.Game.Services.GetService<IGameSerializationService>().TryExtractGameSaveDescriptorFromFile(partial, out gameSaveDescriptor));
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Error: [GameSerialization] Cannot read the save " + path, log.ToString());
            // The error names the elements that the save holds.
            Assert.Contains("Error: [GameSerialization] The game saved in " + partial + " cannot be read: it holds World GameEntityRepository, not", log.ToString());
        }

        /// <summary>
        /// An empire, as the save keeps it: its kind, faction and properties; its cities with their
        /// properties, ownership, districts and units; its armies with their tiles and units.
        /// </summary>
        private static string Describe(Empire empire)
        {
            // The first line gives the empire's class, its faction and its own descriptors and
            // properties.
            List<string> lines = new List<string> { empire.GetType().Name + " " + empire.Faction.Name + " " + Describe((SimulationObjectWrapper)empire) };
            DepartmentOfTheInterior interior = empire.GetAgency<DepartmentOfTheInterior>();
            // An empire without a DepartmentOfTheInterior contributes no city lines.
            foreach (City city in interior == null ? new City[0] : interior.Cities.ToArray())
            {
                lines.Add(string.Format("city {0} {1} {2} {3} [{4}] districts {5} militia {6}", city.GUID, city.WorldPosition, Describe((SimulationObjectWrapper)city), Describe((Garrison)city), string.Join(" ", city.Ownership), city.Districts.Count, Describe(city.Militia)));
            }

            foreach (Army army in empire.GetAgency<DepartmentOfDefense>().Armies)
            {
                lines.Add(string.Format("army {0} {1} {2} {3}", army.GUID, army.WorldPosition, Describe((SimulationObjectWrapper)army), Describe((Garrison)army)));
            }

            return string.Join("\n", lines);
        }

        private static string Describe(Garrison garrison)
        {
            return string.Join(" ", garrison.StandardUnits.Select(unit => unit.GUID + " " + unit.UnitDesign.Name + " " + Describe((SimulationObjectWrapper)unit)));
        }

        private static string Describe(SimulationObjectWrapper wrapper)
        {
            // Gives the descriptor names, then each property as name=value, all inside braces: for
            // example {D1 D2 Health=50}.
            return "{" + string.Join(" ", wrapper.SimulationObject.Descriptors.Select(descriptor => (string)descriptor.Name).Concat(wrapper.SimulationObject.Properties.Select(property => property.Name + "=" + wrapper.GetPropertyValue(property.Name)))) + "}";
        }

        private static string Describe(IDiplomaticContractRepositoryService contracts)
        {
            // The always-true predicate makes FindAll return every contract.
            return string.Join(" ", contracts.FindAll(contract => true).Select(contract => contract.GUID + " " + contract.State + " " + string.Join(" ", contract.Terms)));
        }

        /// <summary>
        /// The garrisons, districts and kaiju of the entity registry.
        /// </summary>
        private static string Describe(IGameEntityRepositoryService repository)
        {
            // The ordinal sort makes the text independent of the registry's iteration order, which
            // can differ between the saved game and the loaded one.
            return string.Join(" ", ((IEnumerable<IGameEntity>)repository).Where(entity => entity is Garrison || entity is District || entity is Kaiju).Select(entity => entity.GetType().Name + "#" + entity.GUID).OrderBy(entity => entity, StringComparer.Ordinal));
        }
    }
}
