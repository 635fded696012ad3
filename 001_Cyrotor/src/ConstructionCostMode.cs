/*
 * Names three construction cost modes: Normal (0), Instant and AtEnd.
 */
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using Cyrotor.Xml.Serialization;

public enum ConstructionCostMode
{
	Normal,
	Instant,
	AtEnd
}
