/*
 * Declares a service that adds and removes StaticString keys for the mouse cursor.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IMouseCursorService : IService
{
	void AddKey(StaticString key);

	void RemoveKey(StaticString key);
}
