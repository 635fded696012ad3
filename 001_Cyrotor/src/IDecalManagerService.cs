/*
 * Service contract that hands out decal clippers and takes them back on release.
 */
using Cyrotor.Unity.Framework;

public
interface IDecalManagerService : IService
{
    IDecalClipper GetOrCreateIDecalClipper();

    void ReleaseClipper(IDecalClipper decalClipper);
}
