// Framework replacement: the framework's scene managers and audio components that the project
// derives under its own names, and the audio manager's bus posts. Those whose service no built
// file asks for bind none; the localization manager serves the texts of the data's localization
// files.
namespace Cyrotor.Unity.Localization
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// The localization manager of the scene: the localization service, whose texts are the
    /// &lt;LocalizationPair Name="%Key"&gt;text&lt;/LocalizationPair&gt; of the files in the data's
    /// Localization folder.
    /// </summary>
    public class LocalizationManager : Manager, ILocalizationService
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            string directory = Path.Combine(UnityEngine.Application.dataPath, "Localization");
            if (Directory.Exists(directory))
            {
                foreach (XElement pair in Directory.GetFiles(directory, "*.xml").SelectMany(path => XDocument.Load(path).Root.Elements("LocalizationPair")))
                {
                    this.texts[(string)pair.Attribute("Name")] = pair.Value;
                }
            }

            Services.AddService<ILocalizationService>(this);
        }

        public string Localize(string key, string defaultValue)
        {
            string text;
            return this.texts.TryGetValue(key, out text) ? text : defaultValue;
        }
    }
}

namespace Cyrotor.Unity.Resources
{
    /// <summary>
    /// The resource manager of the scene.
    /// </summary>
    public class ResourceManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Event
{
    using System;
    using System.Collections;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// The event manager of the scene: the event service.
    /// </summary>
    public class EventManager : Manager, IEventService
    {
        public event EventHandler<EventRaiseEventArgs> EventRaise;

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<IEventService>(this);
        }

        public void Notify(Event raisedEvent)
        {
            if (this.EventRaise != null)
            {
                this.EventRaise(this, new EventRaiseEventArgs(raisedEvent));
            }
        }
    }
}

namespace Cyrotor.Unity.Debug
{
    /// <summary>
    /// The debug manager of the scene.
    /// </summary>
    public class DebugManager : Cyrotor.Unity.Framework.Manager
    {
    }
}

namespace Cyrotor.Unity.Audio
{
    using System.Collections;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// Plays the GUI's sound events.
    /// </summary>
    public interface IAudioEventService : IService
    {
        void Play2DEvent(string eventName);
    }

    /// <summary>
    /// The sound source of the scene, which serves the sound events; nothing is played.
    /// </summary>
    public class AudioEmitter : Manager, IAudioEventService
    {
        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Services.AddService<IAudioEventService>(this);
        }

        public void Play2DEvent(string eventName)
        {
        }
    }

    /// <summary>
    /// The listener of the sound sources; nothing is heard.
    /// </summary>
    public class AudioReceiver : UnityEngine.MonoBehaviour
    {
    }

    /// <summary>
    /// Posts a sound event on a bus of the mix: it goes to the scene's sound events, where
    /// nothing is played.
    /// </summary>
    public static class AudioManager
    {
        public static void PostOnBus(string busName, string eventName, UnityEngine.GameObject source)
        {
            IAudioEventService audioEventService = Services.GetService<IAudioEventService>();
            if (audioEventService != null)
            {
                audioEventService.Play2DEvent(eventName);
            }
        }
    }
}
