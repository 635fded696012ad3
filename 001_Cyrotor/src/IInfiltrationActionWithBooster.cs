/*
 * Gives an infiltration action a set of booster references and a duration.
 */
using Cyrotor.Unity.Xml;

public interface IInfiltrationActionWithBooster
{
	XmlNamedReference[] BoosterReferences { get; set; }

	int Duration { get; set; }
}
