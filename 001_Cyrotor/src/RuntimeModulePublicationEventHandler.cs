using System;

/// <summary>
/// Hears the end of a runtime module's publication.
/// </summary>
public delegate void RuntimeModulePublicationEventHandler(object sender, EventArgs e);
