/*
 * Tags a game entity repository change: Add, Remove, Clear, or Undefined as 3.
 */
using Cyrotor;
using Cyrotor.Collections;
using Cyrotor.Xml.Serialization;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Diplomacy;
using Cyrotor.Unity.Serialization;

public enum GameEntityRepositoryChangeAction
{
	Add,
	Remove,
	Clear,
	Undefined
}
