/*
 * Content types with explicit values 0 to 3, so reordering members keeps their numbers.
 */
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Serialization;

public enum DownloadableContentType
{
	Undefined = 0,
	Addon = 1,
	Exclusive = 2,
	Personal = 3
}
