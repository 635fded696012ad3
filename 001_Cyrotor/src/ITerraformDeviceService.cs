/*
 * Declares the terraform device service. It adds devices from a GUID, definition, position, owner
 * and privateers flag, and destroys them by device or by position. It also checks dismantling for
 * an army and queries positions for validity, occupancy and adjacency.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;

public interface ITerraformDeviceService : IService
{
    /// <summary>
    /// Returns the created TerraformDevice, unlike AddPillar, which returns void.
    /// </summary>
    TerraformDevice AddDevice(GameEntityGUID guid, TerraformDeviceDefinition terraformDeviceDefinition, WorldPosition position, Empire empire, bool placedByPrivateers);

    bool CanExecuteDeviceDismantling(Army army, TerraformDevice devie);

    /// <summary>
    /// Destruction overloads take the device alone, the device with an army, or a position with an
    /// army.
    /// </summary>
    void DestroyDevice(TerraformDevice device);

    void DestroyDevice(TerraformDevice device, Army army);

	void DestroyDevice(WorldPosition position, Army army);

	TerraformDevice GetDeviceAtPosition(WorldPosition position);

    System.Collections.Generic.ICollection<WorldPosition> GetDevicesPositions();

    int GetRangeForDeviceDefinition(Cyrotor.StaticString deviceDefinitionName);

    bool HasDeviceInPosition(WorldPosition position);

    bool IsPositionValidForDevice(Cyrotor.Unity.Game.Empire empire, WorldPosition position);

    bool IsPositionNextToDevice(WorldPosition position);
}
