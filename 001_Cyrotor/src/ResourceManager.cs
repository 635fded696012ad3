/*
 * Exposes the framework's resource manager under a global-namespace name, adding no members or
 * behaviour of its own.
 */
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.IO;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Resources;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Steam;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Events;

public class ResourceManager : Cyrotor.Unity.Resources.ResourceManager
{
	public ResourceManager()
	{
	}
}
