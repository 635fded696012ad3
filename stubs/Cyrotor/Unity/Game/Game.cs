// Framework replacement: Cyrotor.Unity.Game, the game and its empires and agencies: a game holds
// its own services; an empire creates its agencies and takes them through their lifecycle.
namespace Cyrotor.Unity.Game
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Simulation;
    using Cyrotor.Xml;
    using Cyrotor.Xml.Serialization;

    using IServiceProvider = Cyrotor.Unity.Framework.IServiceProvider;

    /// <summary>
    /// A game, as the services see it.
    /// </summary>
    public interface IGame
    {
        IServiceProvider Services { get; }
    }

    /// <summary>
    /// Gives the running game.
    /// </summary>
    public interface IGameService : IService
    {
        IGame Game { get; }
    }

    /// <summary>
    /// Base of a game: it holds the game's services.
    /// </summary>
    public abstract class Game : UnityEngine.Object, IGame, IDisposable
    {
        private readonly ServiceContainer services = new ServiceContainer();

        public IServiceProvider Services
        {
            get
            {
                return this.services;
            }
        }

        /// <summary>
        /// Gets the container where the game's ancillaries register their services.
        /// </summary>
        protected IServiceContainer ServiceContainer
        {
            get
            {
                return this.services;
            }
        }

        public T GetService<T>() where T : class
        {
            return this.services.GetService<T>();
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Base of empires: a simulation object with agencies. Its XML holds its agencies, in their
    /// order, then its simulation object (read last: what the agencies rebuild does not change
    /// the saved values).
    /// </summary>
    public class Empire : SimulationObjectWrapper, IXmlSerializable
    {
        private readonly List<Agency> agencies = new List<Agency>();

        public Empire(StaticString name) : base(name)
        {
        }

        protected Empire()
        {
        }

        public int Index { get; set; }

        /// <summary>
        /// Gets the empire's bit, where sets of empires are bit fields.
        /// </summary>
        public virtual int Bits
        {
            get
            {
                return 1 << this.Index;
            }
        }

        public IEnumerable<Agency> Agencies
        {
            get
            {
                return this.agencies;
            }
        }

        public T GetAgency<T>() where T : Agency
        {
            return this.agencies.OfType<T>().FirstOrDefault();
        }

        public IEnumerator Initialize()
        {
            return this.OnInitialize();
        }

        /// <summary>
        /// Tells the agencies that the game they take part in is set up, new or loaded.
        /// </summary>
        public IEnumerator Load()
        {
            return this.OnLoad();
        }

        public IEnumerator LoadGame(Game game)
        {
            return this.OnLoadGame(game);
        }

        public void Release()
        {
            this.OnRelease();
        }

        public override void ReadXml(XmlReader reader)
        {
            this.Index = reader.GetAttribute<int>("Index");
            this.Name = reader.GetAttribute("Name");
            reader.ReadStartElement();
            reader.ReadStartElement("Agencies");
            for (int index = 0; index < this.agencies.Count; index++)
            {
                Agency agency = this.agencies[index];
                reader.ReadElementSerializable(ref agency);
            }

            reader.ReadEndElement("Agencies");
            this.ReadSimulationObject(reader);
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString<int>("Index", this.Index);
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteStartElement("Agencies");
            foreach (Agency agency in this.agencies)
            {
                Agency value = agency;
                writer.WriteElementSerializable(ref value);
            }

            writer.WriteEndElement();
            this.WriteSimulationObject(writer);
        }

        protected void AddAgency(Agency agency)
        {
            this.agencies.Add(agency);
        }

        protected virtual void CreateAgencies()
        {
        }

        /// <summary>
        /// Creates the agencies, then initializes each of them.
        /// </summary>
        protected virtual IEnumerator OnInitialize()
        {
            this.CreateAgencies();
            foreach (Agency agency in this.agencies)
            {
                yield return agency.Initialize();
            }
        }

        protected virtual IEnumerator OnLoad()
        {
            foreach (Agency agency in this.agencies)
            {
                yield return agency.Load();
            }
        }

        protected virtual IEnumerator OnLoadGame(Game game)
        {
            foreach (Agency agency in this.agencies)
            {
                yield return agency.LoadGame(game);
            }
        }

        protected virtual void OnRelease()
        {
            foreach (Agency agency in this.agencies)
            {
                agency.Release();
            }
        }
    }

    /// <summary>
    /// Base of an empire's agencies.
    /// </summary>
    public class Agency : IXmlSerializable
    {
        public Agency(Empire empire)
        {
            this.Empire = empire;
        }

        public Empire Empire { get; private set; }

        public IEnumerator Initialize()
        {
            return this.OnInitialize();
        }

        public IEnumerator Load()
        {
            return this.OnLoad();
        }

        public IEnumerator LoadGame(Game game)
        {
            return this.OnLoadGame(game);
        }

        public void Release()
        {
            this.OnRelease();
        }

        /// <summary>
        /// Reads the element's start; a department reads its own content after.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
        }

        public virtual void WriteXml(XmlWriter writer)
        {
        }

        protected virtual IEnumerator OnInitialize()
        {
            yield break;
        }

        protected virtual IEnumerator OnLoad()
        {
            yield break;
        }

        protected virtual IEnumerator OnLoadGame(Game game)
        {
            yield break;
        }

        protected virtual void OnRelease()
        {
        }
    }
}
