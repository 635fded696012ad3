// Framework replacement: Cyrotor.Unity.Gui, the GUI's service and its elements: the service shows
// and hides the GUI's panels; a GUI element gives the title, description and icons of a game
// object's name, from the GuiElement database. The art is missing: an icon's texture is a blank
// placeholder named by the icon's path.
namespace Cyrotor.Unity.Gui
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// The GUI service.
    /// </summary>
    public interface IGuiService : IService
    {
        IGuiPanelHelper GuiPanelHelper { get; }

        /// <summary>
        /// Gets the panel of that type, made and loaded the first time it is asked for.
        /// </summary>
        T GetGuiPanel<T>() where T : MonoBehaviour;

        void Show(Type panelType, params object[] parameters);

        void Hide(Type panelType);
    }

    /// <summary>
    /// The GUI's tooltip service.
    /// </summary>
    public interface IGuiTooltipService : IService
    {
    }

    /// <summary>
    /// Finds the GUI elements of names and the textures of their icons.
    /// </summary>
    public interface IGuiPanelHelper
    {
        bool TryGetGuiElement(StaticString name, out GuiElement guiElement);

        bool TryGetGuiElement(StaticString name, out GuiElement guiElement, StaticString factionName);

        bool TryGetTextureFromIcon(GuiElement guiElement, StaticString size, out Texture2D texture);
    }

    /// <summary>
    /// How the GUI shows something: its title, description and icons.
    /// </summary>
    public class GuiElement : IDatatableElement
    {
        [XmlAttribute("Name")]
        public string XmlSerializableName { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlElement]
        public string Description { get; set; }

        [XmlElement("Icon")]
        public GuiElementIcon[] Icons { get; set; }

        [XmlIgnore]
        public StaticString Name
        {
            get
            {
                return this.XmlSerializableName;
            }
        }
    }

    /// <summary>
    /// A GUI element that also has a colour, for the texts and images that show it, and a symbol
    /// that stands for it in texts.
    /// </summary>
    public class ExtendedGuiElement : GuiElement
    {
        [XmlElement]
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets the symbol that stands for the element in texts.
        /// </summary>
        [XmlElement]
        public string SymbolString { get; set; }
    }

    /// <summary>
    /// The image of a GUI element at one size.
    /// </summary>
    public class GuiElementIcon
    {
        [XmlAttribute]
        public string Size { get; set; }

        [XmlAttribute]
        public string Path { get; set; }
    }

    /// <summary>
    /// Finds the GUI elements in the GuiElement database.
    /// </summary>
    public class GuiPanelHelper : IGuiPanelHelper
    {
        public bool TryGetGuiElement(StaticString name, out GuiElement guiElement)
        {
            guiElement = null;
            IDatabase<GuiElement> database = Databases.GetDatabase<GuiElement>(false);
            return database != null && database.TryGetValue(name, out guiElement);
        }

        /// <summary>
        /// Gives the element of a faction: the one named after the name and the faction's name, else
        /// the element of the name.
        /// </summary>
        public bool TryGetGuiElement(StaticString name, out GuiElement guiElement, StaticString factionName)
        {
            return this.TryGetGuiElement((string)name + factionName, out guiElement) || this.TryGetGuiElement(name, out guiElement);
        }

        /// <summary>
        /// Gives the texture of the element's icon of that size; false when it has none.
        /// </summary>
        public bool TryGetTextureFromIcon(GuiElement guiElement, StaticString size, out Texture2D texture)
        {
            GuiElementIcon icon = (guiElement == null || guiElement.Icons == null) ? null : guiElement.Icons.FirstOrDefault(item => item.Size == (string)size);
            texture = (icon == null) ? null : AgeManager.Instance.FindDynamicTexture(icon.Path, false);
            return texture != null;
        }
    }
}

namespace Cyrotor.Unity.Gui.SimulationEffect
{
    /// <summary>
    /// A line of text describing an effect of the simulation.
    /// </summary>
    public class EffectDescription
    {
        public EffectDescription()
        {
        }

        public EffectDescription(string description)
        {
            this.Description = description;
        }

        public string Description { get; set; }
    }
}
