/*
 * Service contract that gives an empire's valid booster generators, either filled into a list or
 * looked up by booster name.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

using System.Collections.Generic;

public
interface IConstructibleElementAIHelper : IService
{
    void FillWithValidBoosterGenerator(Empire empire, ref List<BoosterGeneratorDefinition> list);
    BoosterGeneratorDefinition GetBoosterGenerator(Empire empire, StaticString boosterDefinitionName);
}
