/*
 * Identifies two blackboard layers, City (0) and Empire (1).
 */
using Cyrotor;

public enum BlackboardLayerID
{
	City,
	Empire
}
