using Cyrotor;
using System.Xml.Serialization;

using Cyrotor.Unity.Framework;


/// <summary>
/// Defines a set of multiple battle visual effects.
/// </summary>
public class BattleVisualEffects : IDatatableElement
{
    #region Protected constructors
    protected BattleVisualEffects()
    {
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets the name of the <see cref="BattleVisualEffects"/> instance.
    /// </summary>
    [XmlIgnore]
    public StaticString Name { get; set; }

    [XmlAttribute("Name")]
    public string XmlSerializableName
    {
        get
        {
            if (this.Name != null)
            {
                return this.Name.ToString();
            }
            return string.Empty;
        }
        set
        {
            this.Name = new StaticString(value);
        }
    }

    [XmlElement("BattleVisualEffect")]
    public BattleVisualEffect[] BattleVisualEffect { get; protected set; }
    #endregion
}
