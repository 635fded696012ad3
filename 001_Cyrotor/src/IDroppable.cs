/*
 * Contract for droppable items, serializable as XML and as binary, with a weight, a duplicate
 * rule, a GUI symbol and string, an equality check and two ways to build tooltip content.
 */
using Cyrotor.IO;
using Cyrotor.Xml.Serialization;

public
interface IDroppable : IXmlSerializable, IBinarySerializable
{
    bool CanHaveDuplicate { get; }

    int Weight { get; }

    string GUISymbol { get; }

    bool Equals(IDroppable other);

    string ToGuiString();

    void ComputeDroppableTooltipContent(AgeTooltip tooltip, Empire empire);

    void ComputeDroppableTooltipContent(Empire empire, out string tooltipClass, out string tooltipContent, out object clientData);
}
