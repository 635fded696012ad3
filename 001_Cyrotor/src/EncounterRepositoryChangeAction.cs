/*
 * Tags a change to the encounter repository: Add, Remove, Clear, or Undefined, numbered 0 to 3.
 */
using Cyrotor;
using Cyrotor.Collections;
using Cyrotor.Xml.Serialization;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Session;

public enum EncounterRepositoryChangeAction
{
	Add,
	Remove,
	Clear,
	Undefined
}
