/*
 * Declares kaiju technology handling per empire: available techs, technology state, unlocking, and
 * a per-empire construction queue, with events for unlocked technologies and research queue
 * changes.
 */
using System;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

public interface IKaijuTechsService : IService
{
	event EventHandler<ConstructibleElementEventArgs> KaijuTechnologyUnlocked;

	event EventHandler<ConstructionChangeEventArgs> ResearchQueueChanged;

	ConstructionQueue GetConstructionQueueForEmpire(Empire empire);

	ConstructibleElement[] GetAvailableTechs(Empire empire);

	/// <summary>
	/// Unlike the methods around it, GetResearchedTechs takes no empire.
	/// </summary>
	List<ConstructibleElement> GetResearchedTechs();

	DepartmentOfScience.ConstructibleElement.State GetTechnologyState(ConstructibleElement technology, Empire owner);

	void InvokeResearchQueueChanged(Construction contruction, ConstructionChangeEventAction action);

	void UnlockTechnology(ConstructibleElement technology, Empire empire);
}
