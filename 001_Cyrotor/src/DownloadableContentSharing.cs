/*
 * Says whether content is unshared, shared by the server, or shared by a client.
 */
using Cyrotor.Unity;
using Cyrotor.Unity.Serialization;

public enum DownloadableContentSharing
{
	None,
	SharedByServer,
	SharedByClient,
}
