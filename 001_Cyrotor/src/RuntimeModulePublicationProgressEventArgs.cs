using System;

/// <summary>
/// The progress of a runtime module's publication.
/// </summary>
public class RuntimeModulePublicationProgressEventArgs : EventArgs
{
}
