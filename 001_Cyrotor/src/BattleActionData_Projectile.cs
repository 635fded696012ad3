using System.Xml.Serialization;

/// <summary>
/// The projectile that a battle visual effect throws from one unit to another: its prefab among
/// the resources and its speed, in world units a second.
/// </summary>
public class BattleActionData_Projectile
{
	[XmlAttribute]
	public string Prefab { get; set; }

	[XmlAttribute]
	public float Speed { get; set; }
}
