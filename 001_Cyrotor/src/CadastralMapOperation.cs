/*
 * Names three cadastral map operations, Connect, Disconnect and Proxy, numbered 0 to 2 in that
 * order.
 */
using Cyrotor;
using Cyrotor.Collections;
using Cyrotor.Graphics.Text;
using Cyrotor.Serialization;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Session;
using Cyrotor.Xml.Serialization;

public enum CadastralMapOperation
{
	Connect,
	Disconnect,
	Proxy
}
