/*
 * Describes one battle visual effect as data read and written through XmlSerializer: which unit it
 * plays on, an optional target name, an alteration trigger, the alteration events to raise, and an
 * optional transition from a source unit to a target unit. Each StaticString property is hidden
 * from XML and mirrored by a string property that carries the attribute, so a StaticString is
 * built only when the serializer sets that string. The nested AlterationEvent and TransitionData
 * types reuse the same enum and event shape, so the outer effect and the end of a transition
 * describe their events in the same XML form.
 */
using Cyrotor;
using System;
using System.Xml.Serialization;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Framework;


public class BattleVisualEffect
{
    #region Public protected constructor
    /// <summary>
    /// Sets the defaults kept when the XML omits them: the effect plays on the effect target and
    /// has no transition.
    /// </summary>
    protected BattleVisualEffect()
    {
        this.UnitSelection = UnitSelectionMethod.EffectTarget;
        this.Transition = null;
    }
    #endregion

    #region Public enumerations / constants
    public struct TargetType
    {
        /// <summary>
        /// Shared StaticString instances, built once, for the names Pawn and Unit.
        /// </summary>
        public static StaticString Pawn  = new StaticString("Pawn");
        public static StaticString Unit  = new StaticString("Unit");
    }

    /// <summary>
    /// Unit selection method
    /// </summary>
    public enum UnitSelectionMethod
    {
        /// <summary>
        /// XmlSerializer writes and reads enum attributes by member name, so renaming a member
        /// breaks existing data that uses the old name.
        /// </summary>
        Instigator,
        InstigatorCurrentTarget,
        EffectTarget
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets the name of the <see cref="BattleVisualEffect"/> instance.
    /// </summary>
    [XmlIgnore]
    public StaticString BattleVisualEffectName { get; set; }

    [XmlIgnore]
    public StaticString Target { get; set; }

    [XmlAttribute("UnitSelectionMethod")]
    public UnitSelectionMethod UnitSelection { get; set; }

    [XmlAttribute("Target")]
    public string XmlSerializableTarget
    {
        // The getter yields an empty string instead of null when no target is set, and every call
        // to the setter builds a new StaticString from the attribute text.
        get
        {
            if (this.Target != null)
            {
                return this.Target.ToString();
            }
            return string.Empty;
        }
        set
        {
            this.Target = new StaticString(value);
        }
    }

    [XmlIgnore]
    public StaticString AlterationTrigger { get; protected set; }
    
    [XmlAttribute("AlterationTrigger")]
    public string XmlSerializableAlterationTrigger
    {
        get
        {
            if (this.AlterationTrigger != null)
            {
                return this.AlterationTrigger.ToString();
            }
            return string.Empty;
        }
        set
        {
            this.AlterationTrigger = new StaticString(value);
        }
    }

    /// <summary>
    /// Gets the TransitionData for this 
    /// </summary>
    [XmlElement(typeof(TransitionData), ElementName = "BattleVisualEffectTransition")]
    public TransitionData Transition { get; set; }

    /// <summary>
    /// Gets or sets the ActionEvent Array.
    /// </summary>
    [XmlElement("AlterationEvent")]
    public AlterationEvent[] AlterationEvents { get; protected set; }
    #endregion

    #region Public struct AlterationEvent
    /// <summary>
    /// AlterationEvent description
    /// </summary>
    public struct AlterationEvent
    {
        #region Public properties
        /// <summary>
        /// Gets the name of the <see cref="AlterationEvent"/> instance.
        /// </summary>
        [XmlIgnore]
        public StaticString EventName { get; set; }

        [XmlAttribute("EventName")]
        public string XmlSerializableEventName
        {
            get
            {
                if (this.EventName != null)
                {
                    return this.EventName.ToString();
                }
                return string.Empty;
            }
            set
            {
                this.EventName = new StaticString(value);
            }
        }

        /// <summary>
        /// Each element name maps to one CLR type, so a mix of FloatParam, StringParam, BoolParam
        /// and IntParam children fills this one array in document order, with boxed values of those
        /// types.
        /// </summary>
        [XmlElement(Type = typeof(float), ElementName = "FloatParam")]
        [XmlElement(Type = typeof(string), ElementName = "StringParam")]
        [XmlElement(Type = typeof(bool), ElementName = "BoolParam")]
        [XmlElement(Type = typeof(int), ElementName = "IntParam")]
        public Object[] Params { get; set; }
        #endregion
    }
    #endregion

    #region Public class TransitionData
    /// <summary>
    /// Defines an evolved version of the battle visual effect with a
    /// transition between two targets
    /// </summary>
    public class TransitionData
    {
        #region Public constructors
        public TransitionData()
        {
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Selects the unit the transition leaves from and the unit it arrives at, using the same
        /// enum as the outer effect's UnitSelection.
        /// </summary>
        [XmlAttribute("SourceUnitSelectionMethod")]
        public UnitSelectionMethod SourceUnitSelection { get; private set; }

        [XmlAttribute("TargetUnitSelectionMethod")]
        public UnitSelectionMethod TargetUnitSelection { get; private set; }

        [XmlElement(Type = typeof(BattleActionData_Projectile), ElementName = "Projectile")]
        public BattleActionData_Projectile ProjectileData { get; private set; }

        /// <summary>
        /// Read from TransitionEndAlterationEvent elements, in the same form as the outer
        /// AlterationEvents.
        /// </summary>
        [XmlElement("TransitionEndAlterationEvent")]
        public AlterationEvent[] TransitionEndAlterationEvents { get; protected set; }
        #endregion
    }
    #endregion
}
