/*
 * Tells whether a construction was cancelled, completed or started; Cancelled is 0.
 */
using Cyrotor.Unity.Session;

public enum ConstructionChangeEventAction
{
	Cancelled,
	Completed,
	Started
}
