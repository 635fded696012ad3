/*
 * Declares an internal lookup of a PlayerController by StaticString id.
 */
using Cyrotor;

internal interface IPlayerControllerRepositoryControl
{
	PlayerController GetPlayerControllerById(StaticString id);
}
