/*
 * Names four encounter options: Manual (0), Simulated, Retreat and Spectator.
 */
using Cyrotor;
using Cyrotor.Serialization;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Session;
using Cyrotor.Xml.Serialization;

public enum EncounterOptionChoice
{
	Manual,
	Simulated,
	Retreat,
	Spectator
}
