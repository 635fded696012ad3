/*
 * Exposes the framework's localization manager under a global-namespace name, adding nothing.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Localization;

public class LocalizationManager : Cyrotor.Unity.Localization.LocalizationManager
{
	public LocalizationManager()
	{
	}
}
