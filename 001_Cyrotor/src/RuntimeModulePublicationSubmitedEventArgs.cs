using System;

/// <summary>
/// A runtime module's publication, submitted.
/// </summary>
public class RuntimeModulePublicationSubmitedEventArgs : EventArgs
{
}
