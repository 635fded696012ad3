/*
 * Maps names to integer ranks read from XML and orders StaticString keys by those ranks. Any name
 * not found in SortValues ranks as int.MaxValue, so it sorts after every listed name. Instances
 * can be passed directly to sorting calls as an IComparer<StaticString>.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

public class GuiSorting : IDatatableElement, IComparer<StaticString>
{
		[XmlIgnore]
		public StaticString Name
		{
			get;
			set;
		}

		[XmlAttribute("Name")]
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

		[XmlElement("SortValue", typeof(SortValue))]
		public SortValue[] SortValues
		{
			get;
			set;
		}

		/// <summary>
		/// Linear search in which the first entry with a matching name wins.
		/// </summary>
		public int GetSortValue(StaticString name)
		{
			for (int i = 0; i < this.SortValues.Length; i++)
			{
				if (this.SortValues[i].Name == name)
				{
					return this.SortValues[i].Value;
				}
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Example: with A=1 and B=5, Compare(B, A) is 5.CompareTo(1) = 1, so A sorts first. Two
		/// unlisted names compare equal. If a name appears twice, the last entry wins here, while
		/// GetSortValue takes the first.
		/// </summary>
		public int Compare(StaticString left, StaticString right)
		{
			if (left == right)
			{
				return 0;
			}
			int leftValue = int.MaxValue;
			int rightValue = int.MaxValue;
			for (int i = 0; i < this.SortValues.Length; i++)
			{
				if (this.SortValues[i].Name == left)
				{
					leftValue = this.SortValues[i].Value;
				}
				if (this.SortValues[i].Name == right)
				{
					rightValue = this.SortValues[i].Value;
				}
			}
			return leftValue.CompareTo(rightValue);
		}

		public class SortValue
		{
			[XmlAttribute]
			public string Name
			{
				get;
				set;
			}

			[XmlIgnore]
			public int Value
			{
				get;
				set;
			}

			[XmlText]
			public string XmlSerializableValue
			{
				get
				{
					return this.Value.ToString();
				}
				// Text that is not an integer becomes 0, which places that name before any
				// positive rank.
				set
				{
					int parsedValue;
					if (Int32.TryParse(value, out parsedValue))
					{
						this.Value = parsedValue;
					}
					else
					{
						this.Value = 0;
					}
				}
			}
		}
}
