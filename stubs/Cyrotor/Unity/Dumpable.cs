// Framework replacement: Cyrotor.Unity.Framework's dumpable services.
namespace Cyrotor.Unity.Framework
{
    /// <summary>
    /// Something whose state can be written out for diagnosis.
    /// </summary>
    public interface IDumpable
    {
    }
}
