/*
 * Tags a booster collection change as Add or Remove, with Undefined as value 2.
 */
using Cyrotor;
using Cyrotor.Collections;
using Cyrotor.Serialization;
using Cyrotor.Unity;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Session;
using Cyrotor.Xml.Serialization;

public enum BoosterCollectionChangeAction
{
	Add,
	Remove,
	Undefined
}
