// Stand-in for the Steam API's user-generated content (the workshop): the states of an item's
// update. Nothing is published here.
namespace Cyrotor.Interop.Steamworks
{
    /// <summary>
    /// The workshop of the Steam API.
    /// </summary>
    public class SteamUGC
    {
        /// <summary>
        /// Where an item's update stands.
        /// </summary>
        public enum EItemUpdateStatus
        {
            Invalid,
            PreparingConfig,
            PreparingContent,
            UploadingContent,
            UploadingPreviewFile,
            CommittingChanges,
        }
    }
}
