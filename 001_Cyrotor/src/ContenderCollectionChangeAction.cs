/*
 * Tags a contender collection change: Add, Remove, Clear, or Undefined as 3.
 */
using Cyrotor;

public enum ContenderCollectionChangeAction
{
	Add,
	Remove,
	Clear,
	Undefined
}
