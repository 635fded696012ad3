// Framework replacement: Cyrotor.Unity.Gui.ExtendedGuiElement, a GUI element that also has a
// colour (its red, green, blue and alpha attributes in the GuiElement database).
namespace Cyrotor.Unity.Gui
{
    using System.Xml.Serialization;

    using UnityEngine;

    /// <summary>
    /// A GUI element with a colour.
    /// </summary>
    public class ExtendedGuiElement : GuiElement
    {
        [XmlElement]
        public XmlColor Color { get; set; }

        /// <summary>
        /// A colour as the database writes it.
        /// </summary>
        public class XmlColor
        {
            [XmlAttribute]
            public float R { get; set; }

            [XmlAttribute]
            public float G { get; set; }

            [XmlAttribute]
            public float B { get; set; }

            [XmlAttribute]
            public float A { get; set; } = 1f;

            public static explicit operator Color(XmlColor color)
            {
                return new Color(color.R, color.G, color.B, color.A);
            }
        }
    }
}
