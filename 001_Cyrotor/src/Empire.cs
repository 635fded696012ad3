using System.Collections;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// An empire of the game: its faction, colour and player controllers. The descriptors of its
/// type and of its faction's traits are added when it is made.
/// </summary>
public class Empire : Cyrotor.Unity.Game.Empire, IPropertyEffectFeatureProvider
{
	/// <summary>
	/// The colours of the empires, by colour index.
	/// </summary>
	private static readonly Color[] Palette = new Color[]
	{
		new Color(0.8f, 0.1f, 0.1f, 1f),
		new Color(0.1f, 0.3f, 0.8f, 1f),
		new Color(0.1f, 0.7f, 0.2f, 1f),
		new Color(0.9f, 0.8f, 0.1f, 1f),
		new Color(0.6f, 0.2f, 0.7f, 1f),
		new Color(0.9f, 0.5f, 0.1f, 1f),
		new Color(0.5f, 0.5f, 0.5f, 1f),
		new Color(0.3f, 0.8f, 0.8f, 1f),
	};

	public Empire(StaticString name, Faction faction, int color) : base(name)
	{
		this.Faction = faction;
		this.Color = Empire.Palette[color % Empire.Palette.Length];
		this.PlayerControllers = new PlayerControllers();
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
		if (database != null)
		{
			SimulationDescriptor descriptor;
			if (database.TryGetValue("EmpireType" + this.GetType().Name.Replace("Empire", string.Empty), out descriptor))
			{
				base.AddDescriptor(descriptor, true);
			}
			if (faction != null && faction.Descriptors != null)
			{
				foreach (StaticString descriptorName in faction.Descriptors.Select((Cyrotor.Unity.Xml.XmlNamedReference reference) => reference.Name))
				{
					if (database.TryGetValue(descriptorName, out descriptor))
					{
						base.AddDescriptor(descriptor, true);
					}
				}
			}
		}
	}

	protected Empire()
	{
		this.PlayerControllers = new PlayerControllers();
	}

	public Faction Faction { get; protected set; }

	public Color Color { get; private set; }

	public PlayerControllers PlayerControllers { get; private set; }

	/// <summary>
	/// Gets whether an AI plays this empire rather than a player.
	/// </summary>
	public bool IsControlledByAI { get; set; }

	public virtual string LocalizedName
	{
		get
		{
			return (this.Faction == null) ? (string)base.Name : this.Faction.LocalizedName;
		}
	}

	/// <summary>
	/// Gives a text in the empire's colour ("#RRGGBB#text#REVERT#").
	/// </summary>
	public string Colorize(string text)
	{
		string colorKey;
		AgeUtils.ColorToHexaKey(this.Color, out colorKey);
		return colorKey + text + "#REVERT#";
	}

	SimulationObject IPropertyEffectFeatureProvider.GetSimulationObject()
	{
		return base.SimulationObject;
	}
}
