/*
 * Declares an AI helper that attaches personalities to empires, by definition reference or at
 * random, and reads values by registry path in untyped, generic and base-value forms.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation.AI;
using System.Runtime.InteropServices;

public interface IPersonalityAIHelper : IService
{
    void AddPersonality(Empire empire, StaticString personalityDefinitionReference);
    
    void AddRandomPersonality(Empire empire);

    Personality GetPersonality(Empire empire);
    
    object GetRegistryValue(System.Type valueType, Empire empire, string regitryPath, object defaultValue = null);

    /// <summary>
    /// Because defaultValue is marked Optional without a stated value, callers may omit it and
    /// default(T) is passed.
    /// </summary>
    T GetRegistryValue<T>(Empire empire, string regitryPath, [Optional] T defaultValue);

    T GetValue<T>(Empire empire, string path, T baseValue);

    void RemovePersonality(Empire empire, StaticString personalityDefinitionReference);
}
