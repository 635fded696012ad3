/*
 * Checks how the world view draws the game. District decals must sit on their terrain patches with
 * the right region index, and a placed improvement's construction must appear and then go away.
 * The constructor runs frames until the current view is a loaded WorldView in which every world
 * entity is bound to its game entity, so each test starts from a drawn world. A decal is found
 * among a patch renderer's primitives by its layer mask and the centre of its four vertices. The
 * construction test places an improvement with a placement cursor, follows it to its world entity
 * and then cancels it twice. It finally tries to queue one outside the city and restores the
 * cursor in finally.
 */
namespace Tests
{
    using System.Linq;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Game.Orders;
    using Cyrotor.Unity.Graphics.Renderer;
    using Cyrotor.Unity.View;

    using UnityEngine;

    using Xunit;

    [Collection("Scene")]
    public class DecalConstructionTests
    {
        private readonly SceneFixture scene;

        public DecalConstructionTests(SceneFixture scene)
        {
            this.scene = scene;
            // The constructor blocks until the technique is loaded and every world entity has its
            // game entity, since the tests read both.
            this.scene.RunUntil(() => this.Technique != null && this.Technique.IsLoaded && this.Technique.WorldController.WorldEntities.All(entity => entity.GameEntity != null));
        }

        private WorldViewTechnique Technique
        {
            get
            {
                // Returns null while the current view is not a WorldView.
                WorldView worldView = Services.GetService<IViewService>().CurrentView as WorldView;
                return worldView == null ? null : worldView.CurrentWorldViewTechnique;
            }
        }

        [Fact]
        public void EachDistrictsDecalIsProjectedOnItsPatchWithItsRegionsIndex()
        {
            IGlobalPositionningService globalPositionning = this.Technique.GetService<IGlobalPositionningService>();
            IWorldPositionningService worldPositionning = this.scene.GameClient.Game.Services.GetService<IWorldPositionningService>();
            foreach (District district in this.scene.City.Districts)
            {
                AbstractTerrainPatchRenderer patchRenderer;
                Assert.True(globalPositionning.GetWorldPatch(district.WorldPosition).TryGetPatchRenderer(out patchRenderer));
                Vector3 tile = globalPositionning.Get3DPosition(district.WorldPosition);
                // A decal primitive is matched when its vertex sum divided by 4, the centre of a
                // four-vertex mesh, lies within 0.01 of the tile's 3D position.
                System.Func<Primitive> decal = () => patchRenderer.Primitives.FirstOrDefault(primitive => primitive.LayerMask == PrimitiveLayerMask.Decal
                    && (primitive.Mesh.vertices.Aggregate(Vector3.zero, (sum, vertex) => sum + vertex) / 4f - tile).magnitude < 0.01f);
                // Frames are run until the decal exists, and it is fetched again on each use.
                this.scene.RunUntil(() => decal() != null);

                // The region's index is in the blue (high byte) and alpha (low byte) of each vertex.
                short region = worldPositionning.GetRegionIndex(district.WorldPosition);
                // Checked first so that Assert.All can't pass on an empty array.
                Assert.NotEmpty(decal().Mesh.colors32);
                // For example, region 300 is stored as blue 1 and alpha 44, since 1 * 256 + 44 =
                // 300.
                Assert.All(decal().Mesh.colors32, color => Assert.Equal(region, color.b * 256 + color.a));
            }
        }

        [Fact]
        public void AnImprovementPlacedOnATileOfItsCityShowsItsConstructionThereUntilItIsCancelledOnce()
        {
            City city = this.scene.City;
            Empire player = (Empire)city.Empire;
            DepartmentOfIndustry industry = player.GetAgency<DepartmentOfIndustry>();
            DepartmentOfIndustry.ConstructibleElement improvement;
            Assert.True(industry.TryGetValue("DistrictImprovementBorough", out improvement));
            WorldPosition tile = city.Districts.First(district => district.Type == DistrictType.Exploitation).WorldPosition;
            ICursorService cursorService = Services.GetService<ICursorService>();
            // The current cursor is backed up before the placement cursor for this city and
            // improvement is set; the finally block changes the cursor back.
            cursorService.Backup();
            cursorService.ChangeCursor(typeof(FreeDistrictImprovementWorldPlacementCursor), city, improvement);
            try
            {
                // Clicking the exploitation district's tile with the placement cursor queues the
                // improvement there.
                this.scene.ClickAt(tile);
                ConstructionQueue queue = industry.GetConstructionQueue(city);
                this.scene.RunGame(() => queue.PendingConstructions.Any(item => item.ConstructibleElement == improvement));
                Construction construction = queue.PendingConstructions.Single(item => item.ConstructibleElement == improvement);
                Assert.Equal(tile, construction.WorldPosition);

                WorldEntity worldEntity = null;
                // Frames are run until the construction has a world entity bound to its game
                // entity.
                this.scene.RunUntil(() => this.Technique.WorldController.TryGetWorldEntity(construction.GUID, out worldEntity) && worldEntity.GameEntity != null);
                WorldEntity worldConstruction = worldEntity;
                Assert.IsType<WorldConstruction>(worldConstruction);
                // The construction is drawn within 1e-4 of the tile's 3D position.
                Assert.True((this.Technique.GetService<IGlobalPositionningService>().Get3DPosition(tile) - worldConstruction.transform.position).magnitude < 1e-4f);

                // Two cancels pass the server before the first is processed; the second does nothing.
                Ticket ticket, again;
                player.PlayerControllers.Client.PostOrder(new OrderCancelConstruction(player.Index, city.GUID, construction.GUID), out ticket, null);
                player.PlayerControllers.Client.PostOrder(new OrderCancelConstruction(player.Index, city.GUID, construction.GUID), out again, null);
                this.scene.RunGame(() => ticket.Raised && again.Raised);
                // Only the first ticket's result is asserted; after both tickets, the construction
                // is gone from the queue and from the world.
                Assert.Equal(PostOrderResponse.Processed, ticket.Result);
                Assert.DoesNotContain(construction, queue.PendingConstructions);
                Assert.False(this.Technique.WorldController.TryGetWorldEntity(construction.GUID, out worldEntity));
                // The world construction kept from before loses its game entity once removed.
                Assert.Null(worldConstruction.GameEntity);

                // A tile of another region is not the city's.
                player.PlayerControllers.Client.PostOrder(new OrderQueueConstruction(player.Index, city.GUID, improvement, new WorldPosition(4, 2), string.Empty), out ticket, null);
                this.scene.RunGame(() => ticket.Raised);
                Assert.Equal(PostOrderResponse.PreprocessHasFailed, ticket.Result);
            }
            finally
            {
                // Restores the world cursor even when an assertion fails, so later tests don't
                // click with the placement cursor.
                cursorService.ChangeCursorBack(typeof(WorldCursor));
            }
        }
    }
}
