/*
 * A service that hands out the holders for instanced meshes.
 */
using Cyrotor.Unity.Framework;

public interface IInstancingRendererService : IService
{
	InstanciedMeshHolders GetInstanciedMeshHolders();
}
