/*
 * Game event for an empire carrying a list of auction instructions; the caller's list is held by
 * reference.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventBailiffReport : GameEvent
{
    public EventBailiffReport(Cyrotor.Unity.Game.Empire empire, List<AuctionInstruction> instructions) : base(empire, EventBailiffReport.Name, new object[0])
    {
        this.AuctionInstructions = instructions;
    }

    public static StaticString Name = "EventBailiffReport";

    public List<AuctionInstruction> AuctionInstructions { get; private set; }
}
