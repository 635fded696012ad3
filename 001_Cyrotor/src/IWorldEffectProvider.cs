using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// What gives effects to the world's tiles: the world effects, and the class of the objects they
/// apply to when they name none.
/// </summary>
public interface IWorldEffectProvider
{
	StaticString DefaultClass { get; }

	IEnumerable<WorldEffectDefinition> GetWorldEffects();
}
