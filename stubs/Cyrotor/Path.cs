// Framework replacement: Cyrotor.Path, how a simulation object forwards modifiers.
namespace Cyrotor.Path
{
    /// <summary>
    /// Where the modifiers of an object are forwarded.
    /// </summary>
    public enum ModifierForwardType
    {
        Default,
        Body,
    }
}

namespace Cyrotor.Path
{
    /// <summary>
    /// How a simulation path is walked.
    /// </summary>
    public enum PathNavigatorSemantic
    {
        Default,
    }
}
