using System;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A list of drops, read from the database; a reward is one of them, each as likely as its
/// weight, among those the empire may be given.
/// </summary>
public class Droplist : IDatatableElement
{
	private static readonly Random Random = new Random();

	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	[XmlElement("Resource", typeof(DroppableResource))]
	[XmlElement("GarrisonHeal", typeof(DroppableGarrisonHeal))]
	public object[] Droppables { get; set; }

	public static IDroppable GetReward(Empire empire, Droplist droplist)
	{
		IDroppable[] droppables = (droplist.Droppables ?? new object[0]).OfType<IDroppable>().Where((IDroppable droppable) => !(droppable is IDroppableWithConstraint) || !((IDroppableWithConstraint)droppable).Constrained || ((IDroppableWithConstraint)droppable).CanBePicked(empire)).ToArray();
		int roll = Droplist.Random.Next(droppables.Sum((IDroppable droppable) => droppable.Weight));
		foreach (IDroppable droppable in droppables)
		{
			if (roll < droppable.Weight)
			{
				return droppable;
			}
			roll -= droppable.Weight;
		}
		return null;
	}
}
