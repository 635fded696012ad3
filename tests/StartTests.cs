/*
 * Checks, through the scene fixture shared by the "Scene" collection, that starting the first
 * scene leaves the runtime in its lobby state and registers the Steam, server, networking, content
 * and Prism services.
 */
namespace Tests
{
    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Steam;

    using Prism;

    using Xunit;

    [Collection("Scene")]
    public class StartTests
    {
        private readonly SceneFixture scene;

        public StartTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        [Fact]
        public void TheFirstSceneBindsItsServicesAndTheRuntimeReachesTheLobby()
        {
            // The fixture's state is read as it stands; no frame is run first, so the lobby must
            // already be reached.
            Assert.IsType<RuntimeState_Lobby>(this.scene.CurrentRuntimeState);
            Assert.NotNull(Services.GetService<ISteamService>());
            Assert.NotNull(Services.GetService<ISteamServerService>());
            Assert.NotNull(Services.GetService<ISteamNetworkingService>());
            Assert.NotNull(Services.GetService<IDownloadableContentService>());
            Assert.NotNull(Services.GetService<IPrismService>());
        }
    }
}
