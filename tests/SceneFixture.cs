// The engine's state is global to the process: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Cyrotor.Unity.Event;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Options;
    using Cyrotor.Unity.Runtime;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The player's first scene, loaded once and run until the lobby's game has played its
    /// turns. At each turn's beginning of its game, the first empire's city is looked at; at the
    /// first one, a unit of its garrison is wounded. The options are kept in a temporary settings
    /// file.
    /// </summary>
    public sealed class SceneFixture : IDisposable
    {
        public SceneFixture()
        {
            this.Turns = new List<CitySnapshot>();
            this.SettingsPath = Path.Combine(Path.GetTempPath(), "Cyrotor-" + Guid.NewGuid().ToString("N") + ".xml");
            Player.LoadFirstScene();
            UnityEngine.Object.FindObjectOfType<OptionsManager>().SettingsPath = this.SettingsPath;
            this.RunUntil(() => Services.GetService<IEventService>() != null);
            Services.GetService<IEventService>().EventRaise += this.EventService_EventRaise;
            this.RunUntil(() => this.GameClient != null && this.GameClient.Game.Turn == 3 && this.GameClient.CurrentState is GameClientState_Turn_Main);
        }

        public FiniteState CurrentRuntimeState
        {
            get
            {
                IRuntimeService runtimeService = Services.GetService<IRuntimeService>();
                return runtimeService == null ? null : runtimeService.Runtime.FiniteStateMachine.CurrentState;
            }
        }

        public GameClient GameClient
        {
            get
            {
                RuntimeState_Lobby lobby = this.CurrentRuntimeState as RuntimeState_Lobby;
                return lobby == null ? null : lobby.GameClient;
            }
        }

        public string SettingsPath { get; private set; }

        /// <summary>
        /// Gets what the first empire's city was at the beginning of each turn.
        /// </summary>
        public List<CitySnapshot> Turns { get; private set; }

        public City City
        {
            get
            {
                return this.GameClient.Game.Empires[0].GetAgency<DepartmentOfTheInterior>().MainCity;
            }
        }

        /// <summary>
        /// Gets the second empire's main city; when it has none (a test razed it), one is founded
        /// where its start puts it.
        /// </summary>
        public City ForeignCity
        {
            get
            {
                Empire empire = this.GameClient.Game.Empires[1];
                DepartmentOfTheInterior interior = empire.GetAgency<DepartmentOfTheInterior>();
                if (interior.MainCity == null)
                {
                    this.GameClient.Game.FoundStartingCity(empire, XDocument.Load(this.GameClient.Settings.WorldFilePath).Root.Elements("Empire").ElementAt(1));
                }

                return interior.MainCity;
            }
        }

        public void Dispose()
        {
            Player.Quit();
            File.Delete(this.SettingsPath);
        }

        /// <summary>
        /// Raises an army for an empire, on a tile: of infantry, unless another design is named.
        /// </summary>
        public Army CreateArmy(Empire empire, int unitCount, WorldPosition worldPosition, string unitDesign = "UnitDesignInfantry")
        {
            IGameEntityRepositoryService repository = this.GameClient.Game.Services.GetService<IGameEntityRepositoryService>();
            DepartmentOfDefense defense = empire.GetAgency<DepartmentOfDefense>();
            Unit[] units = Enumerable.Range(0, unitCount).Select(index => DepartmentOfDefense.CreateUnitByDesign(repository.GenerateGUID(), Databases.GetDatabase<UnitDesign>().GetValue(unitDesign))).ToArray();
            foreach (Unit unit in units)
            {
                repository.Register(unit);
            }

            Army army;
            Assert.True(defense.CreateArmy(repository.GenerateGUID(), units, worldPosition, out army, true, true));
            return army;
        }

        /// <summary>
        /// Disbands an army that a test raised, if it is still there; disposed, it frees its tile.
        /// </summary>
        public void Disband(Army army)
        {
            IGameEntityRepositoryService repository = this.GameClient.Game.Services.GetService<IGameEntityRepositoryService>();
            if (army != null && repository.Contains(army.GUID))
            {
                ((Empire)army.Empire).GetAgency<DepartmentOfDefense>().RemoveArmy(army);
                repository.Unregister(army);
                army.Dispose();
            }
        }

        /// <summary>
        /// Puts the mouse over a tile and clicks it.
        /// </summary>
        public void ClickAt(WorldPosition worldPosition)
        {
            WorldCursor.HighlightedWorldPosition = worldPosition;
            int frame = UnityEngine.Time.frameCount;
            UnityEngine.Input.SetMouseButton(0, true);
            this.RunUntil(() => UnityEngine.Time.frameCount > frame + 1);
            UnityEngine.Input.SetMouseButton(0, false);
            WorldCursor.HighlightedWorldPosition = WorldPosition.Invalid;
        }

        /// <summary>
        /// Clicks a control that shows a kaiju: the view centres on the tile of its troops (the
        /// camera looks straight at it) and selects them, whose cursor opens the kaiju's screen (an
        /// army's cursor while it walks).
        /// A click on an empty tile drops the selection before (another test may have left the
        /// kaiju selected) and takes the cursor back after; the camera is put back.
        /// </summary>
        public void AssertShowsKaiju(Kaiju kaiju, Action click)
        {
            this.ClickAt(new WorldPosition(0, 9));
            UnityEngine.Transform camera = Services.GetService<Cyrotor.Unity.View.IViewService>().CurrentView.CameraController.Camera.transform;
            UnityEngine.Vector3 position = camera.position;
            IGlobalPositionningService globalPositionning = ((WorldView)Services.GetService<Cyrotor.Unity.View.IViewService>().CurrentView).CurrentWorldViewTechnique.GetService<IGlobalPositionningService>();
            Func<UnityEngine.Vector3> seen = () => UnityEngine.Quaternion.Inverse(camera.rotation) * (globalPositionning.Get3DPosition(kaiju.WorldPosition) - camera.position);
            try
            {
                Assert.NotEqual(0f, seen().x, 3);
                click();
                Assert.Equal(0f, seen().x, 3);
                Assert.Equal(0f, seen().y, 3);
                if (kaiju.OnArmyMode())
                {
                    Assert.IsType<Cyrotor.Unity.View.ArmyWorldCursor>(Services.GetService<Cyrotor.Unity.View.ICursorService>().CurrentCursor);
                    return;
                }

                Assert.IsType<KaijuWorldCursor>(Services.GetService<Cyrotor.Unity.View.ICursorService>().CurrentCursor);
                MetaPanelKaiju screen = Services.GetService<IGuiService>().GetGuiPanel<MetaPanelKaiju>();
                Assert.True(screen.IsVisible);
                Assert.Same(kaiju, screen.Kaiju);
            }
            finally
            {
                this.ClickAt(new WorldPosition(0, 9));
                camera.position = position;
            }
        }

        /// <summary>
        /// Ends the turn as the player would, once the AI has played it, and runs the game (the
        /// scene's, unless another client is given) until the next one is played.
        /// </summary>
        public void PlayTurn(GameClient client = null)
        {
            client = client ?? this.GameClient;
            int turn = client.Game.Turn;
            IEndTurnService endTurnService = client.Game.Services.GetService<IEndTurnService>();
            this.RunGame(endTurnService.CanEndTurn, client);
            Assert.True(endTurnService.TryToEndTurn());
            this.RunGame(() => client.Game.Turn > turn && client.CurrentState is GameClientState_Turn_Main, client);
        }

        /// <summary>
        /// Runs the game's server and client (the scene's, unless another client is given), a frame
        /// at a time, until the condition holds (the lobby no longer runs them once its turns are
        /// played).
        /// </summary>
        public void RunGame(Func<bool> condition, GameClient client = null)
        {
            client = client ?? this.GameClient;
            for (int frame = 0; frame < 100 && !condition(); frame++)
            {
                client.GameServer.Update();
                client.Update();
            }

            Assert.True(condition());
        }

        /// <summary>
        /// Runs the player's frames until the condition holds.
        /// </summary>
        public void RunUntil(Func<bool> condition)
        {
            for (int frame = 0; frame < 1000 && !condition(); frame++)
            {
                Player.RunFrame();
            }

            Assert.True(condition());
        }

        private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
        {
            if (e.RaisedEvent is EventBeginTurn && Services.GetService<Cyrotor.Unity.Game.IGameService>().Game == this.GameClient.Game)
            {
                Unit unit = this.City.StandardUnits[0];
                this.Turns.Add(new CitySnapshot
                {
                    Population = this.City.GetPropertyValue(SimulationProperties.Population),
                    GrowthStock = this.City.GetPropertyValue(SimulationProperties.CityGrowthStock),
                    Ownership = this.City.Ownership[0],
                    MilitiaUnits = this.City.Militia.UnitsCount,
                    Health = unit.GetPropertyValue(SimulationProperties.Health),
                    Experience = unit.GetPropertyValue(SimulationProperties.UnitAccumulatedExperience),
                });
                if (((EventBeginTurn)e.RaisedEvent).Turn == 0)
                {
                    unit.SetPropertyBaseValue(SimulationProperties.Health, 50f);
                }
            }
        }

        /// <summary>
        /// A city, as it was at a turn's beginning.
        /// </summary>
        public class CitySnapshot
        {
            public float Population { get; set; }

            public float GrowthStock { get; set; }

            public float Ownership { get; set; }

            public int MilitiaUnits { get; set; }

            public float Health { get; set; }

            public float Experience { get; set; }
        }
    }

    [CollectionDefinition("Scene")]
    public sealed class SceneCollection : ICollectionFixture<SceneFixture>
    {
    }
}
