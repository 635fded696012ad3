/*
 * Reads a named datatable entry from XML that lists trade route incomes. Each income's Value
 * attribute is stored as a StaticString through a string wrapper, in the same way as Name.
 */
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

public class GuiTradeRouteIncomesDefinition : IDatatableElement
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

		[XmlElement("TradeRouteIncome", typeof(TradeRouteIncomeDescription))]
		public TradeRouteIncomeDescription[] TradeRouteIncomes
		{
			get;
			set;
		}

		public class TradeRouteIncomeDescription
		{
			[XmlIgnore]
			public StaticString Value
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
		}
}
