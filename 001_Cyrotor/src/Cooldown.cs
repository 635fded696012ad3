/*
 * Plain value struct pairing a cooldown duration with its entity GUID and starting turn.
 */
using Cyrotor;
using Cyrotor.Serialization;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Session;

public struct Cooldown
{
	public float Duration;

	public GameEntityGUID GameEntityGUID;

	public int TurnWhenStarted;
}
