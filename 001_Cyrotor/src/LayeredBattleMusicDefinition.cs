/*
 * Battle music definition adding two float timeline thresholds, for battle start and deployment
 * start, read from XML attributes.
 */
using System.Xml.Serialization;
using Cyrotor.Unity.Audio;

[XmlRoot("LayeredBattleMusic")]
[XmlType("LayeredBattleMusic")]
public class LayeredBattleMusicDefinition : LayeredMusicDefinition
{
	[XmlAttribute("TimelineBattleStartThresold")]
	public float TimelineBattleStartThresold { get; private set; }

	[XmlAttribute("TimelineDeploymentStartThresold")]
	public float TimelineDeploymentStartThresold { get; private set; }
}
