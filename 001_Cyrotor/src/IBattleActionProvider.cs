/*
 * Contract for anything that names a battle action by XML reference.
 */
using Cyrotor.Unity.Xml;

public
interface IBattleActionProvider
{
    XmlNamedReference BattleActionName
    {
        get;
    }
}
