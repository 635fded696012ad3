/*
 * Declares a service holding a settable current ModulePlaylist.
 */
using Cyrotor.Unity.Framework;

public interface IRuntimeModulePlaylistService : IService
{
	ModulePlaylist CurrentModulePlaylist
	{
		get;
		set;
	}
}
