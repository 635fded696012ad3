using System;

/// <summary>
/// A runtime module's publication, whose submission failed.
/// </summary>
public class RuntimeModulePublicationSubmitionFailedEventArgs : EventArgs
{
}
