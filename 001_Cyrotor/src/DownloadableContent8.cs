/*
 * Registers content number 8 with one shared unit design restriction, and overrides IsInstalled
 * and IsSubscribed so that both always return true. The nested EndlessDay class separately decides
 * whether a yearly window is open: IsActive first checks an override string in pre-release builds,
 * then compares the local clock against StartTime and EndTime. IsActive raises nothing itself, so
 * other code must call Notify to reach ActivationChange subscribers.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.DownloadableContent;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Localization;

public class DownloadableContent8 : DownloadableContent
{
	public static readonly Cyrotor.StaticString ReadOnlyRelatedAchievementName = new Cyrotor.StaticString("QUEST_COMPLETED_ENDLESSDAY");

	internal static readonly Cyrotor.StaticString ReadOnlyName = new Cyrotor.StaticString("EndlessDay");

	internal const uint SteamAppId = 289130u;

	public DownloadableContent8() : base(8u, DownloadableContent8.ReadOnlyName, 289130u, DownloadableContentType.Undefined, false, DownloadableContentSharing.SharedByServer, false, string.Empty)
	{
		this.ReleaseDate = new DateTime(2015, 1, 21, 18, 0, 8);
		base.Restrictions.Add(new DownloadableContentRestriction(DownloadableContentRestrictionCategory.UnitDesign, "UnitProfileHauntsHero1", DownloadableContentAccessibility.Shared, false));
	}

	public override string Description
	{
		get
		{
			return "Endless Day";
		}
	}

	public override bool IsInstalled
	{
		get
		{
			return true;
		}
	}

	public override bool IsSubscribed
	{
		get
		{
			return true;
		}
	}

	public static class EndlessDay
	{
		public static readonly Cyrotor.StaticString ReadOnlyTag = new Cyrotor.StaticString("EndlessDay");

		/// <summary>
		/// This field is read only when the build's version accessibility is PreRelease or lower.
		/// "on" forces IsActive to true, "off" forces it to false, and any other value falls back
		/// to the date check.
		/// </summary>
		public static string ProtectedOverride = string.Empty;

		private static DownloadableContent8.EndlessDay.ActivationChangeEventHandler actionActivationChanged;

		/// <summary>
		/// Add and remove are marked Synchronized, so subscription changes made from different
		/// threads take a lock one after another.
		/// </summary>
		public static event DownloadableContent8.EndlessDay.ActivationChangeEventHandler ActivationChange
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				DownloadableContent8.EndlessDay.actionActivationChanged = (DownloadableContent8.EndlessDay.ActivationChangeEventHandler)Delegate.Combine(DownloadableContent8.EndlessDay.actionActivationChanged, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				DownloadableContent8.EndlessDay.actionActivationChanged = (DownloadableContent8.EndlessDay.ActivationChangeEventHandler)Delegate.Remove(DownloadableContent8.EndlessDay.actionActivationChanged, value);
			}
		}

		public static bool IsActive
		{
			get
			{
				if (Cyrotor.Unity.Framework.Application.Version.Accessibility <= Cyrotor.Unity.Framework.Version.VersionAccessibility.PreRelease)
				{
					string text = DownloadableContent8.EndlessDay.ProtectedOverride;
					switch (text)
					{
					case "off":
						return false;
					case "on":
						return true;
					}
				}
				// Start is inclusive and end is exclusive, which gives five whole days. Both
				// bounds use the current year, so the window recurs every year and never spans a
				// change of year.
				return DateTime.Now >= DownloadableContent8.EndlessDay.StartTime && DateTime.Now < DownloadableContent8.EndlessDay.EndTime;
			}
		}

		private static DateTime EndTime
		{
			get
			{
				int year = DateTime.Now.Year;
				return new DateTime(year, 1, 26, 0, 0, 0);
			}
		}

		private static DateTime StartTime
		{
			get
			{
				int year = DateTime.Now.Year;
				return new DateTime(year, 1, 21, 0, 0, 0);
			}
		}

		/// <summary>
		/// With no subscribers the handler field is null and the call does nothing.
		/// </summary>
		public static void Notify(bool isActive)
		{
			if (DownloadableContent8.EndlessDay.actionActivationChanged != null)
			{
				DownloadableContent8.EndlessDay.actionActivationChanged(isActive);
			}
		}

		public delegate void ActivationChangeEventHandler(bool isActive);
	}
}
