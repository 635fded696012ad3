// Framework replacement: Cyrotor.Unity.Gui, the GUI's service and its elements: a GUI element
// gives the title and description of a game object's name.
namespace Cyrotor.Unity.Gui
{
    using System.Xml.Serialization;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// The GUI service.
    /// </summary>
    public interface IGuiService : IService
    {
        IGuiPanelHelper GuiPanelHelper { get; }
    }

    /// <summary>
    /// Finds the GUI elements of names.
    /// </summary>
    public interface IGuiPanelHelper
    {
        bool TryGetGuiElement(StaticString name, out GuiElement guiElement);
    }

    /// <summary>
    /// How the GUI shows something: its title and description.
    /// </summary>
    public class GuiElement : IDatatableElement
    {
        [XmlAttribute("Name")]
        public string XmlSerializableName { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlElement]
        public string Description { get; set; }

        [XmlIgnore]
        public StaticString Name
        {
            get
            {
                return this.XmlSerializableName;
            }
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
        public string Description { get; set; }
    }
}
