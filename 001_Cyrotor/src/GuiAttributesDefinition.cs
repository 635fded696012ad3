/*
 * Reads a datatable entry from XML as a name plus a list of attribute descriptions. The serializer
 * only sees the string properties, and each one passes its value to and from a StaticString
 * property that code uses, relying on implicit conversion both ways.
 */
using System;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

public class GuiAttributesDefinition : IDatatableElement
{
		[XmlIgnore]
		public StaticString Name
		{
			get;
			set;
		}

		[XmlElement("Attribute", typeof(PanelFeatureAttributeDescription))]
		public PanelFeatureAttributeDescription[] Attributes
		{
			get;
			set;
		}

		/// <summary>
		/// Name is ignored by the serializer, so the XML "Class" attribute reaches it only through
		/// this string wrapper.
		/// </summary>
		[XmlAttribute("Class")]
		public string XmlSerializableName
		{
			get
			{
				return this.Name;
			}
			set
			{
				this.Name = value;
			}
		}

		/// <summary>
		/// One "Attribute" element; Value and MaximumValue each come from an XML attribute of the
		/// same name.
		/// </summary>
		public class PanelFeatureAttributeDescription
		{
			[XmlIgnore]
			public StaticString Value
			{
				get;
				set;
			}

			[XmlIgnore]
			public StaticString MaximumValue
			{
				get;
				set;
			}

			[XmlAttribute("Value")]
			public string XmlSerializableValue
			{
				get
				{
					return this.Value;
				}
				set
				{
					this.Value = value;
				}
			}

			[XmlAttribute("MaximumValue")]
			public string XmlSerializableMaximumValue
			{
				get
				{
					return this.MaximumValue;
				}
				set
				{
					this.MaximumValue = value;
				}
			}
		}
}
