/*
 * Moves an army between fast travel nodes. NodePrerequisites are loaded from XML and split by flag
 * into entry and exit sets. The transportation department uses these sets to find the nodes the
 * army may leave from and arrive at. CanExecute requires the shared content, a major empire with
 * that department, an army able to move, at least one entry and one exit node, enough action
 * points and no encounter. FillTargets offers the exit nodes for selection, and Execute posts a
 * fast travel order to the chosen node.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

[ArmyActionWorldCursorAttribute(typeof(ArmyActionFastTravelWorldCursor))]
public class ArmyAction_FastTravel : ArmyAction, IArmyActionWithTargetSelection, IArmyActionWithUnitSelection
{
	public static readonly global::Cyrotor.StaticString EntryNodePrerequisiteFlag = new global::Cyrotor.StaticString("Entry");

	public static readonly global::Cyrotor.StaticString ExitNodePrerequisiteFlag = new global::Cyrotor.StaticString("Exit");

	public static readonly global::Cyrotor.StaticString NoExitNodeAvailable = new global::Cyrotor.StaticString("ArmyActionNoExitNodeAvailable");

	/// <summary>
	/// Each read filters NodePrerequisites again and returns a new array.
	/// </summary>
	public global::Cyrotor.Unity.Simulation.Advanced.Prerequisite[] EntryPrerequisites
	{
		get
		{
			return GetNodePrerequisitesWithTag(EntryNodePrerequisiteFlag);
		}
	}

	public Cyrotor.Unity.Simulation.Advanced.Prerequisite[] ExitPrerequisites
	{
		get
		{
			return GetNodePrerequisitesWithTag(ExitNodePrerequisiteFlag);
		}
	}

	/// <summary>
	/// Each XmlElement maps an element name to a concrete subclass, so the array can hold both
	/// kinds of prerequisite.
	/// </summary>
	[XmlElement(Type = typeof(InterpreterPrerequisite), ElementName = ("NodeInterpreterPrerequisite"))]
	[XmlElement(Type = typeof(PathPrerequisite), ElementName = ("NodePathPrerequisite"))]
	public Cyrotor.Unity.Simulation.Advanced.Prerequisite[] NodePrerequisites
	{
		get;
		protected set;
	}

	public ArmyAction_FastTravel() : base()
	{
		// Starting with an empty array lets the tag filter run when the XML supplies no node
		// prerequisites.
		NodePrerequisites = new Prerequisite[0];
	}

	public override bool CanExecute(Army army, ref List<global::Cyrotor.StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		global::IDownloadableContentService downloadableContentService = global::Cyrotor.Unity.Framework.Services.GetService<global::IDownloadableContentService>();
		// Without this shared content the action is hidden rather than shown as failing.
		if (!downloadableContentService.IsShared(global::DownloadableContent20.ReadOnlyName))
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		global::MajorEmpire majorEmpire = army.Empire as global::MajorEmpire;
		if (majorEmpire == null)
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		global::DepartmentOfTransportation departmentOfTransportation = majorEmpire.GetAgency<global::DepartmentOfTransportation>();
		if (departmentOfTransportation == null)
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (!army.IsAbleToMove)
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		global::IFastTravelNodeGameEntity[] entryTravelNodesFor = departmentOfTransportation.GetEntryTravelNodesFor(army, EntryPrerequisites);
		// Having no entry node hides the action, while having no exit node gets its own flag
		// below.
		if (entryTravelNodesFor.Length == 0)
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		global::IFastTravelNodeGameEntity[] exitTravelNodesFor = departmentOfTransportation.GetExitTravelNodesFor(army, ExitPrerequisites);
		if (exitTravelNodesFor.Length == 0)
		{
			failureFlags.Add(NoExitNodeAvailable);
			return false;
		}
		if (!CheckActionPointsPrerequisites(army))
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft);
			return false;
		}
		if (army.IsInEncounter)
		{
			failureFlags.Add(global::ArmyAction.NoCanDoWhileLockedInBattle);
			return false;
		}
		return true;
	}

	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		// With no target, nothing is posted and the ticket stays null.
		if (parameters == null || parameters.Length <= 0)
		{
			return;
		}
		// A first parameter that is not a travel node also posts nothing.
		global::IFastTravelNodeGameEntity fastTravelNodeGameEntity = parameters[0] as global::IFastTravelNodeGameEntity;
		if (fastTravelNodeGameEntity != null)
		{
			// The order carries the node's GUID and this action's action-point cost.
			global::OrderFastTravel order = new global::OrderFastTravel(army, fastTravelNodeGameEntity.GUID, GetCostInActionPoints());
			playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
		}
	}

	public void FillTargets(Army army, List<IGameEntity> targets, ref List<StaticString> failureFlags)
	{
	// If the empire is not major or lacks the department, the method returns early and targets is
	// left untouched.
	MajorEmpire majorEmpire = army.Empire as global::MajorEmpire;
	if (majorEmpire == null)
	{
		return;
	}
	global::DepartmentOfTransportation departmentOfTransportation = majorEmpire.GetAgency<global::DepartmentOfTransportation>();
	if (departmentOfTransportation == null)
	{
		return;
	}
	// The list is cleared only after both checks pass, so its prior contents are replaced by the
	// current exit nodes.
	targets.Clear();
	global::IFastTravelNodeGameEntity[] exitTravelNodesFor = departmentOfTransportation.GetExitTravelNodesFor(army, this.ExitPrerequisites);
	for (int i = 0; i < exitTravelNodesFor.Length; i++)
	{
		targets.Add(exitTravelNodesFor[i]);
	}
	}

	/// <summary>
	/// Returns the prerequisites whose Flags contain the tag. For example, a prerequisite flagged
	/// {Entry, Exit} appears in both EntryPrerequisites and ExitPrerequisites, and one with null or
	/// empty Flags appears in neither.
	/// </summary>
	private Prerequisite[] GetNodePrerequisitesWithTag(StaticString flag)
	{
		if (StaticString.IsNullOrEmpty(flag))
		{
			return new Prerequisite[0];
		}
		if (NodePrerequisites.Length == 0)
		{
			return new Prerequisite[0];
		}
		List<Prerequisite> matchingPrerequisites = new List<Prerequisite>();
		for (int i = 0; i < NodePrerequisites.Length; i++)
		{
			if (NodePrerequisites[i].Flags == null || NodePrerequisites[i].Flags.Length == 0)
			{
				continue;
			}
			StaticString[] flags = NodePrerequisites[i].Flags;
			// A prerequisite is added once for each matching flag, so one whose Flags repeat the
			// tag appears that many times.
			foreach (StaticString prerequisiteFlag in flags)
			{
				if (prerequisiteFlag.Equals(flag))
				{
					matchingPrerequisites.Add(NodePrerequisites[i]);
				}
			}
		}
		return matchingPrerequisites.ToArray();
	}
}
