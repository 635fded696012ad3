/*
 * Holds point-of-interest data in three parts. A definition layers per-instance string overrides
 * over the properties of a shared template, and every lookup checks the overrides first. Its
 * binary form stores only the template name, the grid position and the overrides, so Deserialize
 * does not restore the template object itself. An interaction object keeps a bits value that
 * raises a change event on every assignment, plus lock counters kept per empire and per
 * interaction name. A template loads its property dictionary from XML as an array of name/text
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.IO;
using Cyrotor.Unity.Framework;

public class PointOfInterestDefinition : IBinarySerializable
{
    #region Public Properties

    public Dictionary<StaticString, string> Overrides
    {
        get { return this.overrides; }
    }

    public PointOfInterestTemplate PointOfInterestTemplate { get; set; }

    public StaticString PointOfInterestTemplateName { get; set; }

    public WorldPosition WorldPosition { get; set; }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// This returns true if the key is in the overrides or in the template's properties. When no
    /// template is attached, only the overrides are checked.
    /// </summary>
    public bool ContainsKey(StaticString key)
    {
        return this.overrides.ContainsKey(key) || (this.PointOfInterestTemplate != null && this.PointOfInterestTemplate.Properties.ContainsKey(key));
    }

    /// <summary>
    /// The overrides are yielded first, then any template entries they do not shadow. For example,
    /// overrides {A:1} and template {A:0, B:2} yield A:1 and then B:2.
    /// </summary>
    public IEnumerable<KeyValuePair<StaticString, string>> GetPropertiesAsEnumerator()
    {
        foreach (KeyValuePair<StaticString, string> kvp in this.overrides)
        {
            yield return kvp;
        }

        if (this.PointOfInterestTemplate != null)
        {
            foreach (KeyValuePair<StaticString, string> kvp in this.PointOfInterestTemplate.Properties)
            {
                if (!this.overrides.ContainsKey(kvp.Key))
                {
                    yield return kvp;
                }
            }
        }
    }

    void IBinarySerializable.Deserialize(BinaryReader reader)
    {
        // The read order must match Serialize exactly: name, row, column, override count, then
        // key/value string pairs.
        this.PointOfInterestTemplateName = (StaticString)reader.ReadString();
        int row = reader.ReadInt32();
        int column = reader.ReadInt32();
        this.WorldPosition = new WorldPosition(row, column);
        // The overrides are cleared so a repeated deserialization replaces the old entries instead
        // of merging with them. Dictionary.Add throws if the stream holds the same key twice.
        this.overrides.Clear();
        int overrideCount = reader.ReadInt32();
        int i = 0;
        while (i < overrideCount)
        {
            string key = reader.ReadString();
            string value = reader.ReadString();
            this.overrides.Add((StaticString)key, value);
            i++;
        }
    }

    void IBinarySerializable.Serialize(BinaryWriter writer)
    {
        writer.Write((string)this.PointOfInterestTemplateName);
        // Row and Column are cast to int so that Deserialize can read them back with ReadInt32.
        writer.Write((int)this.WorldPosition.Row);
        writer.Write((int)this.WorldPosition.Column);
        writer.Write(this.overrides.Count);
        foreach (KeyValuePair<StaticString, string> keyValuePair in this.overrides)
        {
            string key = (string)keyValuePair.Key;
            string value = keyValuePair.Value;
            writer.Write(key);
            writer.Write(value);
        }
    }

    public bool TryGetValue(StaticString key, out string value)
    {
        // The overrides win. If the key is missing there and no template is attached, the result
        // is false and value holds the default left by the failed lookup.
        return this.overrides.TryGetValue(key, out value) || (this.PointOfInterestTemplate != null && this.PointOfInterestTemplate.Properties.TryGetValue(key, out value));
    }

    #endregion

    #region Fields

    private readonly Dictionary<StaticString, string> overrides = new Dictionary<StaticString, string>();

    #endregion
}

public class PointOfInterestInteraction
{
    #region Public Events

    public event EventHandler<PointOfInterestInteractionChangeEventArgs> PointOfInterestInteractionChange;

    #endregion

    #region Public Properties

    public int Bits
    {
        get
        {
            return this.bits;
        }

        // The change event fires on every assignment, even when the new value equals the current
        // one.
        set
        {
            if (this.bits != value)
            {
                this.bits = value;
            }

            this.OnInteractionBitsChange(
                new PointOfInterestInteractionChangeEventArgs(this.bits));
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Missing inner dictionaries and counters are created lazily before the increment. Locks
    /// stack, so two adds for the same empire and name need two removes before IsLocked returns
    /// false.
    /// </summary>
    public void AddInteractionLock(int empireIndex, string interactionName)
    {
        if (!this.InteractionLockCount.ContainsKey(empireIndex))
        {
            this.InteractionLockCount.Add(empireIndex, null);
        }

        if (this.InteractionLockCount[empireIndex] == null)
        {
            this.InteractionLockCount[empireIndex] = new Dictionary<string, int>();
        }

        if (!this.InteractionLockCount[empireIndex].ContainsKey(interactionName))
        {
            this.InteractionLockCount[empireIndex].Add(interactionName, 0);
        }

        this.InteractionLockCount[empireIndex][interactionName]++;
    }

    /// <summary>
    /// A missing empire entry, a null inner dictionary or a missing name all count as unlocked;
    /// only a count above zero locks.
    /// </summary>
    public bool IsLocked(int empireIndex, string interactionName)
    {
        return this.InteractionLockCount.ContainsKey(empireIndex) &&
               this.InteractionLockCount[empireIndex] != null
               && this.InteractionLockCount[empireIndex].ContainsKey(interactionName)
               && this.InteractionLockCount[empireIndex][interactionName] > 0;
    }

    #endregion

    #region Methods

    /// <summary>
    /// When no counter exists, or it is already zero, this logs a warning and returns without
    /// changing anything. Because of this, a count never drops below zero.
    /// </summary>
    public void RemoveInteractionLock(int empireIndex, string interactionName)
    {
        if (!this.InteractionLockCount.ContainsKey(empireIndex) ||
            this.InteractionLockCount[empireIndex] == null ||
            !this.InteractionLockCount[empireIndex].ContainsKey(interactionName))
        {
            Diagnostics.LogWarning(
                "You are trying to remove an interaction lock, but you haven't added one yet.");
            return;
        }

        if (this.InteractionLockCount[empireIndex][interactionName] <= 0)
        {
            Diagnostics.LogWarning(
                "There are more RemoveInteractionLock than AddInteractionLock, this should not happen.");
            return;
        }

        this.InteractionLockCount[empireIndex][interactionName]--;
    }

    /// <summary>
    /// Subscribers receive this instance as the sender. With no subscribers, nothing happens.
    /// </summary>
    protected virtual void OnInteractionBitsChange(PointOfInterestInteractionChangeEventArgs e)
    {
        if (this.PointOfInterestInteractionChange != null)
        {
            this.PointOfInterestInteractionChange(this, e);
        }
    }

    #endregion

    #region Fields

    private int bits;

    #endregion

    #region Public Fields

    /// <summary>
    /// The outer key is the empire index and the inner map links interaction names to lock counts.
    /// An outer entry may hold null, which all three lock methods handle.
    /// </summary>
    public Dictionary<int, Dictionary<string, int>> InteractionLockCount = new Dictionary<int, Dictionary<string, int>>();

    #endregion
}

public class PointOfInterestInteractionChangeEventArgs : EventArgs
{
    #region Constructors and Destructors

    public PointOfInterestInteractionChangeEventArgs(int bits)
    {
        this.Bits = bits;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// This holds the bits value as it was when the event was raised.
    /// </summary>
    public int Bits { get; private set; }

    #endregion
}

public class PointOfInterestTemplate : IDatatableElement
{
    #region Properties

    [XmlIgnore]
    public Dictionary<StaticString, string> Properties
    {
        get { return this.properties; }
    }

    [XmlIgnore]
    public StaticString Name { get; set; }

    #endregion

    #region Public Properties

    /// <summary>
    /// This serializes as repeated "Property" elements. The getter builds a new array from the
    /// dictionary on each call. The setter adds entries to the existing dictionary, so a duplicate
    /// name throws.
    /// </summary>
    [XmlElement(ElementName = "Property", Type = typeof(StringObjectPair))]
    public StringObjectPair[] XmlSerializableProperties
    {
        get
        {
            var result = new StringObjectPair[this.properties.Count];
            int index = 0;
            foreach (KeyValuePair<StaticString, string> keyValuePair in this.properties)
            {
                result[index] = new StringObjectPair();
                result[index].Key = (string)keyValuePair.Key;
                result[index].Value = keyValuePair.Value;
                index++;
            }
            return result;
        }

        private set
        {
            for (int i = 0; i < value.Length; i++)
            {
                this.properties.Add((StaticString)value[i].Key, value[i].Value);
            }
        }
    }

    #endregion

    /// <summary>
    /// This maps the XML Name attribute onto the StaticString Name through casts in both
    /// directions.
    /// </summary>
    [XmlAttribute("Name")]
    public string XmlSerializableName
    {
        get { return (string)this.Name; }

        set { this.Name = (StaticString)value; }
    }

    #region Fields

    private readonly Dictionary<StaticString, string> properties =
        new Dictionary<StaticString, string>();

    #endregion

    #region Nested type: StringObjectPair

    public class StringObjectPair
    {
        #region Public Properties

        [XmlAttribute("Name")]
        public string Key { get; set; }

        /// <summary>
        /// The value is taken from the element's text content, while the key comes from its Name
        /// attribute.
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        #endregion
    }
    #endregion
}
