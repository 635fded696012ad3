/*
 * Checks that the downloadable content service gates a pack on Steam ownership. Before SteamApps
 * reports the subscription, the pack is not shared, and a mapping check on a wonder district
 * prefab refuses it and hands back the same path. After subscribing, the pack counts as shared,
 * and the same check allows it and swaps in a different prefab path.
 */
namespace Tests
{
    using Cyrotor.Interop.Steamworks;
    using Cyrotor.Unity.Framework;

    using Xunit;

    [Collection("Scene")]
    public class DownloadableContentTests
    {
        private readonly SceneFixture scene;

        public DownloadableContentTests(SceneFixture scene)
        {
            this.scene = scene;
        }

        [Fact]
        public void APackIsRefusedUntilSteamSaysItIsOwned()
        {
            IDownloadableContentService service = Services.GetService<IDownloadableContentService>();
            const string WonderDistrict = "Prefabs/Cities/Mezari/District_Wonder_01";
            bool allowed;
            string replacement;

            Assert.False(service.IsShared("WondersAndColossiPack"));
            // TryCheckAgainstRestrictions returns true both before and after the subscription, so
            // the verdict is read from allowed rather than from the return value.
            Assert.True(service.TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory.Mapping, WonderDistrict, out allowed, out replacement));
            Assert.False(allowed);
            Assert.Equal(WonderDistrict, replacement);

            SteamAPI.SteamApps.Subscribe(357360u);

            Assert.True(service.IsShared("WondersAndColossiPack"));
            Assert.True(service.TryCheckAgainstRestrictions(DownloadableContentRestrictionCategory.Mapping, WonderDistrict, out allowed, out replacement));
            Assert.True(allowed);
            Assert.Equal("Prefabs/Cities/BrokenLords/District_Wonder_01^prt", replacement);
        }
    }
}
