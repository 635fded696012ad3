// Framework replacement: Cyrotor.Unity.Input, the key mapping: each action of the game is bound
// to a key, held with the modifiers before it, and the service tells whether an action's key was
// just pressed. The bindings are the defaults; none is read from settings.
namespace Cyrotor.Unity.Input
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// The actions that have a key.
    /// </summary>
    public enum KeyAction
    {
        ControlBindingsHistoryUp,
        ControlBindingsHistoryDown,
        ControlBindingsAutoCompletion,
        ControlBindingsWhisper,
    }

    /// <summary>
    /// The key mapping service.
    /// </summary>
    public interface IKeyMappingService : IService
    {
        /// <summary>
        /// Whether the action's key was just pressed, with its modifiers held.
        /// </summary>
        bool GetKeyDown(KeyAction keyAction);
    }

    /// <summary>
    /// The scene's key mapping.
    /// </summary>
    public class KeyMappingManager : Manager, IKeyMappingService
    {
        private static readonly Dictionary<KeyAction, KeyCode[]> Bindings = new Dictionary<KeyAction, KeyCode[]>
        {
            { KeyAction.ControlBindingsHistoryUp, new[] { KeyCode.UpArrow } },
            { KeyAction.ControlBindingsHistoryDown, new[] { KeyCode.DownArrow } },
            { KeyAction.ControlBindingsAutoCompletion, new[] { KeyCode.Tab } },
            { KeyAction.ControlBindingsWhisper, new[] { KeyCode.LeftControl, KeyCode.W } },
        };

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<IKeyMappingService>(this);
        }

        public bool GetKeyDown(KeyAction keyAction)
        {
            KeyCode[] keys = KeyMappingManager.Bindings[keyAction];
            return Input.GetKeyDown(keys[keys.Length - 1]) && keys.Take(keys.Length - 1).All(Input.GetKey);
        }
    }
}
