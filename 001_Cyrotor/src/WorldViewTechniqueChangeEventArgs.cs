using System;

/// <summary>
/// A change of the world view's technique: what happened, and the technique (none once released).
/// </summary>
public class WorldViewTechniqueChangeEventArgs : EventArgs
{
	public WorldViewTechniqueChangeEventArgs(WorldViewTechniqueChangeAction action, WorldViewTechnique worldViewTechnique)
	{
		this.Action = action;
		this.WorldViewTechnique = worldViewTechnique;
	}

	public WorldViewTechniqueChangeAction Action { get; private set; }

	public WorldViewTechnique WorldViewTechnique { get; private set; }
}
