using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;

/// <summary>
/// A battle action, from the battle action database: a contender chooses it for those of its
/// units that hold it (a unit holds the action of its body); it is then in progress for its
/// duration, its effects reaching the units of its users' side, and waits its cooldown before it
/// can be chosen again.
/// </summary>
public class BattleAction : IDatatableElement, IBattleEffectProvider
{
	public enum State
	{
		None,
		Available,
		Selected,
		Incantation,
		InProgress,
		Cooldown,
		Finished
	}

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

	[XmlAttribute]
	public bool CanBeAppliedByDeadUnit { get; set; }

	/// <summary>
	/// Gets or sets the rounds for which the action is in progress.
	/// </summary>
	[XmlAttribute]
	public int Duration { get; set; }

	/// <summary>
	/// Gets or sets the rounds that the action waits, once it is over, before it can be chosen
	/// again.
	/// </summary>
	[XmlAttribute]
	public int Cooldown { get; set; }

	[XmlElement("BattleEffect")]
	public BattleEffect[] BattleEffects { get; set; }

	public IEnumerable<BattleEffect> GetBattleEffectsPerLevel()
	{
		return this.BattleEffects ?? new BattleEffect[0];
	}
}
