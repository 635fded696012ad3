/*
 * Drives the world view of the shared scene's running game and checks what it draws: entity
 * placement, army paths, a path renderer whose prefab lacks the point component, siege fences, a
 * spline walker, and orbs and map boosts that depend on a content subscription. The constructor
 * waits until the current technique is loaded and every world entity has its game entity, so each
 * test starts from a complete view. Game and Technique are read again on each access, so they
 * follow a reload of the technique. Orders go through Post, which waits for the ticket and
 * requires Processed. IsFree and RaiseArmyNextTo place temporary armies on empty tiles.
 */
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
            // Technique is checked for null first because the current view may not yet be a
            // WorldView or may have no technique.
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
                // This returns null when the current view is not a WorldView; the constructor's
                // wait relies on that.
                return worldView == null ? null : worldView.CurrentWorldViewTechnique;
            }
        }

        private static int ActivePathPoints
        {
            get
            {
                // Inactive points are left out, so the tests can read zero as meaning that no path
                // is drawn.
                return UnityEngine.Object.FindObjectsOfType<WorldPathPoint>().Count(point => point.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void TheWorldViewShowsEachDistrictPointOfInterestAndArmyOnItsTile()
        {
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            // The repository is enumerated as game entities and narrowed to the three kinds; the
            // cast assumes each of them carries a world position.
            List<IGameEntityWithWorldPosition> entities = ((IEnumerable<IGameEntity>)this.Game.Services.GetService<IGameEntityRepositoryService>())
                .Where(entity => entity is District || entity is global::PointOfInterest || entity is Army).Select(entity => (IGameEntityWithWorldPosition)entity).ToList();

            // Points of interest and armies must both be present, so that the loop cannot pass
            // without checking any of those kinds.
            Assert.Contains(entities, entity => entity is global::PointOfInterest);
            Assert.Contains(entities, entity => entity is Army);
            foreach (IGameEntityWithWorldPosition entity in entities)
            {
                WorldEntity worldEntity;
                Assert.True(this.Technique.WorldController.TryGetWorldEntity(entity.GUID, out worldEntity));
                Assert.Same(entity, worldEntity.GameEntity);
                // The world entity's transform must match the 3D position of its game entity's
                // tile to within 1e-4 units.
                Assert.True((globalPositionning.Get3DPosition(entity.WorldPosition) - worldEntity.transform.position).magnitude < 1e-4f);
            }
        }

        [Fact]
        public void AnArmysPathIsDrawnAsItMovesAndTakenAwayWhenItArrives()
        {
            Empire empire = this.Game.Empires[0];
            Army army = empire.GetAgency<DepartmentOfDefense>().Armies[0];
            // Teleporting puts the army at a known tile, so the route from (3,0) to (3,4) runs
            // through the tiles checked below.
            army.SetWorldPositionAndTeleport(new WorldPosition(3, 0));
            WorldPosition destination = new WorldPosition(3, 4);

            this.Post(empire, new OrderGoTo(0, army.GUID, destination));
            // The wait ends as soon as any path point appears, which is the point at which the
            // army has moved part way.
            this.scene.RunUntil(() => WorldViewTests.ActivePathPoints > 0);

            // The army went two tiles: what is left is drawn, with a point on each tile to go.
            WorldPathPoint[] points = UnityEngine.Object.FindObjectsOfType<WorldPathPoint>().Where(point => point.gameObject.activeInHierarchy).ToArray();
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            foreach (WorldPosition tile in new[] { new WorldPosition(3, 3), destination })
            {
                Assert.Contains(points, point => (point.transform.position - globalPositionning.Get3DPosition(tile)).magnitude < 1e-4f);
            }

            // (3,1) is a tile the army has already left behind, so no point may remain on it.
            Assert.DoesNotContain(points, point => (point.transform.position - globalPositionning.Get3DPosition(new WorldPosition(3, 1))).magnitude < 1e-4f);

            // Playing the turn lets the army finish its move; after that no point may stay active,
            // and the army must stand on the destination.
            this.scene.PlayTurn();
            this.scene.RunUntil(() => WorldViewTests.ActivePathPoints == 0);
            Assert.Equal(destination, army.WorldPosition);
        }

        [Fact]
        public void APathPointThatTheRendererCannotGiveIsNotKeptAndThePathIsStillReleased()
        {
            // The cast ties this test to DefaultPathRenderer, because the prefab it swaps belongs
            // to that class.
            DefaultPathRenderer pathRenderer = (DefaultPathRenderer)this.Technique.GetService<IPathRendererService>();
            GameObject movementPointPrefab = pathRenderer.MovementPointPrefab;
            // The replacement object has no WorldPathPoint component, so points cannot be built
            // from it; finally restores the original prefab so that later tests in the shared
            // scene draw normally.
            pathRenderer.MovementPointPrefab = new GameObject("MovementPointWithoutComponent");
            try
            {
                // More movement points than the pool holds free: the others cannot be made.
                WorldPath worldPath = new WorldPath(Enumerable.Range(0, 10).Select(column => new WorldPosition(4, column)));
                // The path covers ten positions, from (4,0) to (4,9).
                pathRenderer.RenderPath(worldPath, worldPath.Origin);
                // At least nine points must be active, so the points the pool could supply are
                // still drawn even though the others failed.
                Assert.True(WorldViewTests.ActivePathPoints >= 9);

                pathRenderer.RemovePath(worldPath);
                // Removing the path must release every point it drew; zero active points means
                // none was left behind by the failed ones.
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
            // The fence count below depends on which walls the district at (0,4) has.
            District district = city.Districts.First(item => item.WorldPosition == new WorldPosition(0, 4));
            WorldEntity worldDistrict;
            Assert.True(this.Technique.WorldController.TryGetWorldEntity(district.GUID, out worldDistrict));
            // The lambda counts child transforms named WorldDistrict.Siege afresh at each call, so
            // it can be read before, during and after the siege.
            System.Func<int> fences = () => worldDistrict.GetComponentsInChildren<Transform>().Count(child => child.name == "WorldDistrict.Siege");
            Assert.Equal(0, fences());

            // The fences must appear as soon as the besieging empire is set, because no frame runs
            // before they are counted.
            city.BesiegingEmpire = this.Game.Empires[1];
            try
            {
                // The district's walls face east, south-east and south-west: a fence on each.
                Assert.Equal(3, fences());
            }
            finally
            {
                // The siege is lifted in finally so that the shared city is not left besieged for
                // later tests, even when the count fails.
                city.BesiegingEmpire = null;
            }

            // Clearing the besieging empire must remove every fence, again without running a
            // frame.
            Assert.Equal(0, fences());
        }

        [Fact]
        public void ASplineWalkerReachesTheEndOfItsCurveInItsDuration()
        {
            GameObject curveObject = new GameObject("Curve");
            BezierCurve curve = curveObject.AddComponent<BezierCurve>();
            // Reset gives the curve its default points, so GetPoint(1f) is a fixed end point.
            curve.Reset();
            GameObject walkerObject = new GameObject("Walker");
            walkerObject.AddComponent<Animator>();
            SplineWalker walker = walkerObject.AddComponent<SplineWalker>();
            walker.spline = curve;
            walker.duration = 1f;
            walker.mode = SplineWalkerMode.Once;
            try
            {
                // With a duration of 1, the walker must still be more than 0.5 units from the end
                // after 30 frames and within 1e-4 of it after 61. At a 1/60 s step, for example,
                // that is 0.5 s and then about 1.02 s.
                for (int frame = 0; frame < 30; frame++)
                {
                    Player.RunFrame();
                }

                Assert.True((walkerObject.transform.localPosition - curve.GetPoint(1f)).magnitude > 0.5f);
                for (int frame = 0; frame < 31; frame++)
                {
                    Player.RunFrame();
                }

                // The check after 61 frames relies on Once mode holding the walker at the end
                // instead of starting the curve over.
                Assert.True((walkerObject.transform.localPosition - curve.GetPoint(1f)).magnitude < 1e-4f);
            }
            finally
            {
                // Both objects are destroyed in finally, so the shared scene keeps no curve or
                // walker even if an assertion fails.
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
            // The first spawn with nothing on it is chosen so that an army can later step onto it;
            // orbs holds the tile's value before any season change.
            WorldPosition spawn = orbService.OrbSpawns.First(this.IsFree);
            int orbs = orbService.GetOrbValueAtPosition(spawn);
            WorldView worldView = (WorldView)Services.GetService<IViewService>().CurrentView;

            // Without the pack, a season begins with no orb.
            seasonService.ForceCurrentSeason(Season.ReadOnlyWinter);
            // Forcing winter before the subscription must leave the spawn's orb value unchanged.
            Assert.Equal(orbs, orbService.GetOrbValueAtPosition(spawn));

            Army army = null;
            // The subscription is undone in finally, and the army is disbanded and the technique
            // reloaded there too, so later tests see the scene as it was.
            SteamAPI.SteamApps.Subscribe(uint.MaxValue);
            try
            {
                // The technique is reloaded after subscribing and the test waits for IsLoaded
                // before asking it for services; the orb renderer must then report orbs as
                // available.
                worldView.ReloadWorldViewTechnique(WorldView.DefaultWorldViewTechniqueName);
                this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded);
                IOrbRendererService orbRenderer = this.Technique.GetService<IOrbRendererService>();
                Assert.True(orbRenderer.OrbAvailable);
                // The renderer's modification date is saved so that each later change to the orbs
                // shows up as a strictly larger date.
                int date = orbRenderer.OverallModificationDate;

                seasonService.ForceCurrentSeason(Season.ReadOnlySummer);
                // Summer with the subscription adds exactly one orb to the spawn; a tile with 0
                // orbs, for example, must then hold 1.
                Assert.Equal(orbs + 1, orbService.GetOrbValueAtPosition(spawn));
                Assert.True(orbRenderer.OverallModificationDate > date);

                // The army stands on a free neighbour of the spawn, so the order below is a
                // single-tile step.
                army = this.RaiseArmyNextTo(spawn);
                float stock = empire.GetPropertyValue(DepartmentOfTheTreasury.Resources.Orb);
                date = orbRenderer.OverallModificationDate;
                // Post returns only once the order is processed, so the move and the collection
                // are finished when the asserts run.
                this.Post(empire, new OrderGoTo(0, army.GUID, spawn));
                Assert.Equal(spawn, army.WorldPosition);
                Assert.Equal(0, orbService.GetOrbValueAtPosition(spawn));
                // The empire's stock grows by everything that was on the tile, which is orbs + 1,
                // while the tile drops to 0.
                Assert.Equal(stock + orbs + 1f, empire.GetPropertyValue(DepartmentOfTheTreasury.Resources.Orb));
                Assert.True(orbRenderer.OverallModificationDate > date);
            }
            finally
            {
                SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                this.scene.Disband(army);
                // Reloading after unsubscribing rebuilds the technique without the pack before the
                // next test begins.
                worldView.ReloadWorldViewTechnique(WorldView.DefaultWorldViewTechniqueName);
                this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded);
            }
        }

        [Fact]
        public void WithPack19ASeasonBringsAMapBoostToEachSpawnAndAnArmyThatEntersItsTileTakesIt()
        {
            Empire empire = this.Game.Empires[0];
            IMapBoostService mapBoostService = this.Game.Services.GetService<IMapBoostService>();
            ISeasonService seasonService = this.Game.Services.GetService<ISeasonService>();
            // mapBoosts is the count before any season change, and winter without the pack must
            // keep it.
            int mapBoosts = mapBoostService.MapBoosts.Count;

            // Without the pack, a season begins with no boost.
            seasonService.ForceCurrentSeason(Season.ReadOnlyWinter);
            Assert.Equal(mapBoosts, mapBoostService.MapBoosts.Count);

            Army army = null;
            SteamAPI.SteamApps.Subscribe(uint.MaxValue);
            try
            {
                seasonService.ForceCurrentSeason(Season.ReadOnlySummer);
                // Only a boost on a free tile is used, so that an army can be moved onto it.
                MapBoost mapBoost = mapBoostService.MapBoosts.Values.First(boost => this.IsFree(boost.WorldPosition));
                Assert.True(mapBoost.IsBuffAvailable);
                WorldEntity worldMapBoost = null;
                // The view may add the boost's world entity in a later frame, so the scene runs
                // until that entity exists and points at this boost.
                this.scene.RunUntil(() => this.Technique.WorldController.TryGetWorldEntity(mapBoost.GUID, out worldMapBoost) && worldMapBoost.GameEntity == mapBoost);
                Assert.True((this.Technique.GetService<IGlobalPositionningService>().Get3DPosition(mapBoost.WorldPosition) - worldMapBoost.transform.position).magnitude < 1e-4f);

                army = this.RaiseArmyNextTo(mapBoost.WorldPosition);
                // The first unit's Attack is read before the move, because taking MapBoostAttack
                // must raise it by exactly 5.
                float attack = army.Units.First().GetPropertyValue("Attack");
                this.Post(empire, new OrderGoTo(0, army.GUID, mapBoost.WorldPosition));
                // Taking the boost makes it unavailable and lists it on the army by name.
                Assert.False(mapBoost.IsBuffAvailable);
                Assert.Equal(new[] { "MapBoostAttack" }, army.MapBoostsOnArmy);
                Assert.Equal(attack + 5f, army.Units.First().GetPropertyValue("Attack"));
            }
            finally
            {
                SteamAPI.SteamApps.Unsubscribe(uint.MaxValue);
                this.scene.Disband(army);
            }
        }

        /// <summary>
        /// Whether a tile holds no army, district or point of interest.
        /// </summary>
        private bool IsFree(WorldPosition tile)
        {
            // IsValid is checked first, so an invalid neighbour passed in by RaiseArmyNextTo is
            // rejected before any lookup.
            IWorldPositionningService worldPositionning = this.Game.Services.GetService<IWorldPositionningService>();
            return tile.IsValid && worldPositionning.GetArmyAtPosition(tile) == null && worldPositionning.GetDistrict(tile) == null && !((IEnumerable<IGameEntity>)this.Game.Services.GetService<IGameEntityRepositoryService>()).OfType<global::PointOfInterest>().Any(point => point.WorldPosition == tile);
        }

        /// <summary>
        /// Raises an army of the first empire on a free tile next to the given one, with the
        /// movement of a turn's beginning.
        /// </summary>
        private Army RaiseArmyNextTo(WorldPosition tile)
        {
            IWorldPositionningService worldPositionning = this.Game.Services.GetService<IWorldPositionningService>();
            // Orientations 0 to 5 are tried in order and the first free neighbour is taken; First
            // throws if none of the six is free.
            Army army = this.scene.CreateArmy(this.Game.Empires[0], 1, Enumerable.Range(0, 6).Select(orientation => worldPositionning.GetNeighbourTile(tile, (WorldOrientation)orientation)).First(this.IsFree));
            // Base movement 2 is set on both the army and its first unit before the refresh.
            army.SetPropertyBaseValue(SimulationProperties.Movement, 2f);
            army.Units.First().SetPropertyBaseValue(SimulationProperties.Movement, 2f);
            army.Refresh(false);
            return army;
        }

        private void Post(Empire empire, Order order)
        {
            Ticket ticket;
            // The order is posted through the empire's client controller, and the ticket filled in
            // by this call is watched below.
            empire.PlayerControllers.Client.PostOrder(order, out ticket, null);
            // RunGame advances until the ticket is raised, so Post returns only once the result is
            // known; any result other than Processed fails the test.
            this.scene.RunGame(() => ticket.Raised);
            Assert.Equal(PostOrderResponse.Processed, ticket.Result);
        }
    }
}
