/*
 * Contract that computes an improvement's orientation at a position within a region.
 */
using Cyrotor;

public
interface IDistrictImprovementWithOrientation
{
    WorldOrientation GetOrientation(Region region, WorldPosition worldPosition, WorldParameters worldParameters);
}
