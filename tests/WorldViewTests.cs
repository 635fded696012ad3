namespace Tests
{
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.View;

    using UnityEngine;

    using UnityPlayer;

    using Xunit;

    [Collection("Scene")]
    public class WorldViewTests
    {
        private readonly SceneFixture scene;

        public WorldViewTests(SceneFixture scene)
        {
            this.scene = scene;
            this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded && this.Technique.WorldController.WorldEntities.All(entity => entity.GameEntity != null));
        }

        private global::Game Game
        {
            get
            {
                return this.scene.GameClient.Game;
            }
        }

        private WorldViewTechnique Technique
        {
            get
            {
                WorldView worldView = Services.GetService<IViewService>().CurrentView as WorldView;
                return worldView == null ? null : worldView.CurrentWorldViewTechnique;
            }
        }

        private static int ActivePathPoints
        {
            get
            {
                return UnityEngine.Object.FindObjectsOfType<WorldPathPoint>().Count(point => point.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void TheWorldViewShowsEachDistrictPointOfInterestAndArmyOnItsTile()
        {
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            List<IGameEntityWithWorldPosition> entities = ((IEnumerable<IGameEntity>)this.Game.Services.GetService<IGameEntityRepositoryService>())
                .Where(entity => entity is District || entity is global::PointOfInterest || entity is Army).Select(entity => (IGameEntityWithWorldPosition)entity).ToList();

            Assert.Contains(entities, entity => entity is global::PointOfInterest);
            Assert.Contains(entities, entity => entity is Army);
            foreach (IGameEntityWithWorldPosition entity in entities)
            {
                WorldEntity worldEntity;
                Assert.True(this.Technique.WorldController.TryGetWorldEntity(entity.GUID, out worldEntity));
                Assert.Same(entity, worldEntity.GameEntity);
                Assert.True((globalPositionning.Get3DPosition(entity.WorldPosition) - worldEntity.transform.position).magnitude < 1e-4f);
            }
        }

        [Fact]
        public void AnArmysPathIsDrawnAsItMovesAndTakenAwayWhenItArrives()
        {
            Empire empire = this.Game.Empires[0];
            Army army = empire.GetAgency<DepartmentOfDefense>().Armies[0];
            army.SetWorldPositionAndTeleport(new WorldPosition(3, 0));
            WorldPosition destination = new WorldPosition(3, 4);

            this.Post(empire, new OrderGoTo(0, army.GUID, destination));
            this.scene.RunUntil(() => WorldViewTests.ActivePathPoints > 0);

            // The army went two tiles: what is left is drawn, with a point on each tile to go.
            WorldPathPoint[] points = UnityEngine.Object.FindObjectsOfType<WorldPathPoint>().Where(point => point.gameObject.activeInHierarchy).ToArray();
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            foreach (WorldPosition tile in new[] { new WorldPosition(3, 3), destination })
            {
                Assert.Contains(points, point => (point.transform.position - globalPositionning.Get3DPosition(tile)).magnitude < 1e-4f);
            }

            Assert.DoesNotContain(points, point => (point.transform.position - globalPositionning.Get3DPosition(new WorldPosition(3, 1))).magnitude < 1e-4f);

            this.scene.PlayTurn();
            this.scene.RunUntil(() => WorldViewTests.ActivePathPoints == 0);
            Assert.Equal(destination, army.WorldPosition);
        }

        [Fact]
        public void APathPointThatTheRendererCannotGiveIsNotKeptAndThePathIsStillReleased()
        {
            DefaultPathRenderer pathRenderer = (DefaultPathRenderer)this.Technique.GetService<IPathRendererService>();
            GameObject movementPointPrefab = pathRenderer.MovementPointPrefab;
            pathRenderer.MovementPointPrefab = new GameObject("MovementPointWithoutComponent");
            try
            {
                // More movement points than the pool holds free: the others cannot be made.
                WorldPath worldPath = new WorldPath(Enumerable.Range(0, 10).Select(column => new WorldPosition(4, column)));
                pathRenderer.RenderPath(worldPath, worldPath.Origin);
                Assert.True(WorldViewTests.ActivePathPoints >= 9);

                pathRenderer.RemovePath(worldPath);
                Assert.Equal(0, WorldViewTests.ActivePathPoints);
            }
            finally
            {
                pathRenderer.MovementPointPrefab = movementPointPrefab;
            }
        }

        [Fact]
        public void ACityUnderSiegeHasFencesOnItsWallsUntilTheSiegeIsLifted()
        {
            City city = this.scene.City;
            District district = city.Districts.First(item => item.WorldPosition == new WorldPosition(0, 4));
            WorldEntity worldDistrict;
            Assert.True(this.Technique.WorldController.TryGetWorldEntity(district.GUID, out worldDistrict));
            System.Func<int> fences = () => worldDistrict.GetComponentsInChildren<Transform>().Count(child => child.name == "WorldDistrict.Siege");
            Assert.Equal(0, fences());

            city.BesiegingEmpire = this.Game.Empires[1];
            try
            {
                // The district's walls face east, south-east and south-west: a fence on each.
                Assert.Equal(3, fences());
            }
            finally
            {
                city.BesiegingEmpire = null;
            }

            Assert.Equal(0, fences());
        }

        [Fact]
        public void ASplineWalkerReachesTheEndOfItsCurveInItsDuration()
        {
            GameObject curveObject = new GameObject("Curve");
            BezierCurve curve = curveObject.AddComponent<BezierCurve>();
            curve.Reset();
            GameObject walkerObject = new GameObject("Walker");
            walkerObject.AddComponent<Animator>();
            SplineWalker walker = walkerObject.AddComponent<SplineWalker>();
            walker.spline = curve;
            walker.duration = 1f;
            walker.mode = SplineWalkerMode.Once;
            try
            {
                for (int frame = 0; frame < 30; frame++)
                {
                    Player.RunFrame();
                }

                Assert.True((walkerObject.transform.localPosition - curve.GetPoint(1f)).magnitude > 0.5f);
                for (int frame = 0; frame < 31; frame++)
                {
                    Player.RunFrame();
                }

                Assert.True((walkerObject.transform.localPosition - curve.GetPoint(1f)).magnitude < 1e-4f);
            }
            finally
            {
                UnityEngine.Object.Destroy(curveObject);
                UnityEngine.Object.Destroy(walkerObject);
            }
        }

        [Fact]
        public void WithPack13OrbsSpawnAsASeasonBeginsAndAnArmyThatEntersTheirTileCollectsThem()
        {
            Empire empire = this.Game.Empires[0];
            IOrbService orbService = this.Game.Services.GetService<IOrbService>();
            ISeasonService seasonService = this.Game.Services.GetService<ISeasonService>();
            IWorldPositionningService worldPositionning = this.Game.Services.GetService<IWorldPositionningService>();
            System.Func<WorldPosition, bool> free = tile => tile.IsValid && worldPositionning.GetArmyAtPosition(tile) == null && worldPositionning.GetDistrict(tile) == null && !((IEnumerable<IGameEntity>)this.Game.Services.GetService<IGameEntityRepositoryService>()).OfType<global::PointOfInterest>().Any(point => point.WorldPosition == tile);
            WorldPosition spawn = orbService.OrbSpawns.First(free);
            WorldPosition start = Enumerable.Range(0, 6).Select(orientation => worldPositionning.GetNeighbourTile(spawn, (WorldOrientation)orientation)).First(free);
            WorldView worldView = (WorldView)Services.GetService<IViewService>().CurrentView;

            // Without the pack, a season begins with no orb.
            seasonService.ForceCurrentSeason(Season.ReadOnlyWinter);
            Assert.Equal(0, orbService.GetOrbValueAtPosition(spawn));

            Army army = null;
            SteamAPI.SteamApps.Subscribe(uint.MaxValue);
            try
            {
                worldView.ReloadWorldViewTechnique(WorldView.DefaultWorldViewTechniqueName);
                this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded);
                IOrbRendererService orbRenderer = this.Technique.GetService<IOrbRendererService>();
                Assert.True(orbRenderer.OrbAvailable);
                int date = orbRenderer.OverallModificationDate;

                seasonService.ForceCurrentSeason(Season.ReadOnlySummer);
                Assert.Equal(1, orbService.GetOrbValueAtPosition(spawn));
                Assert.True(orbRenderer.OverallModificationDate > date);

                // The army is raised with the movement of a turn's beginning.
                army = this.scene.CreateArmy(empire, 1, start);
                army.SetPropertyBaseValue(SimulationProperties.Movement, 2f);
                army.Units.First().SetPropertyBaseValue(SimulationProperties.Movement, 2f);
                army.Refresh(false);
                float stock = empire.GetPropertyValue(DepartmentOfTheTreasury.Resources.Orb);
                date = orbRenderer.OverallModificationDate;
                this.Post(empire, new OrderGoTo(0, army.GUID, spawn));
                Assert.Equal(spawn, army.WorldPosition);
                Assert.Equal(0, orbService.GetOrbValueAtPosition(spawn));
                Assert.Equal(stock + 1f, empire.GetPropertyValue(DepartmentOfTheTreasury.Resources.Orb));
                Assert.True(orbRenderer.OverallModificationDate > date);
            }
            finally
            {
                SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                this.scene.Disband(army);
                worldView.ReloadWorldViewTechnique(WorldView.DefaultWorldViewTechniqueName);
                this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded);
            }
        }

        private void Post(Empire empire, Order order)
        {
            Ticket ticket;
            empire.PlayerControllers.Client.PostOrder(order, out ticket, null);
            this.scene.RunGame(() => ticket.Raised);
            Assert.Equal(PostOrderResponse.Processed, ticket.Result);
        }
    }
}
