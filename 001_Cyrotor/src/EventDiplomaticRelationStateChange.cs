/*
 * Game event for an empire recording a change in its diplomatic relation with another empire,
 * holding that other empire and the names of the new and previous relation states.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDiplomaticRelationStateChange : GameEvent
{
    /// <summary>
    /// The state names arrive new first, then previous; swapping them would invert the reported
    /// transition.
    /// </summary>
    public EventDiplomaticRelationStateChange(Cyrotor.Unity.Game.Empire empire, Empire empireWithWhichTheStatusChange, StaticString diplomaticRelationStateName, StaticString previousDiplomaticRelationStateName) : base(empire, EventDiplomaticRelationStateChange.Name, new object[0])
    {
        this.EmpireWithWhichTheStatusChange = empireWithWhichTheStatusChange;
        this.DiplomaticRelationStateName = diplomaticRelationStateName;
        this.PreviousDiplomaticRelationStateName = previousDiplomaticRelationStateName;
    }

    public static StaticString Name = "EventDiplomaticRelationStateChange";

    public Empire EmpireWithWhichTheStatusChange { get; private set; }

    public StaticString DiplomaticRelationStateName { get; private set; }

    public StaticString PreviousDiplomaticRelationStateName { get; private set; }
}
