/*
 * Wraps a simulation object created under the name "Item#" followed by the GUID, keeps that GUID,
 * and exposes the object through the explicit property-effect provider interface.
 */
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public class Item : SimulationObjectWrapper, IGameEntity, IPropertyEffectFeatureProvider
{
	public GameEntityGUID GUID { get; private set; }

	public Item(GameEntityGUID guid) : base("Item#" + guid)
	{
		GUID = guid;
	}

	SimulationObject IPropertyEffectFeatureProvider.GetSimulationObject()
	{
		return base.SimulationObject;
	}
}
