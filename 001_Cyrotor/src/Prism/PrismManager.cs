/*
 * Sends session telemetry as JSON over HTTP POST. When services are bound, PrismManager waits for
 * the Steam service, creates a per-run session ID, registers itself as IPrismService and posts a
 * session-start event. On application quit it posts a session-end event on a standalone coroutine.
 * Each PrismEvent subclass fills its identifying and hardware fields in its constructor, and
 * SendEvent adds the session ID, Steam account ID, app ID and client time just before serializing.
 * Nothing is sent while no Steam user is available.
 */
using System;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using Cyrotor.IO;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Steam;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
namespace Prism
{
	public abstract class PrismEvent
	{
		[JsonProperty("eventID")]
		public string EventID;

		[JsonProperty("eventName")]
		public string EventName;

		[JsonProperty("steamID")]
		public string SteamID;

		[JsonProperty("gamecode")]
		public string Gamecode;

		[JsonProperty("sessionID")]
		public string SessionID;

		[JsonProperty("eventTimestampClient")]
		public string EventTimestampClient;

		public virtual IEnumerator FillCoroutine()
		{
			yield break;
		}
	}

	public class PrismManager : Manager, IService, IPrismService
	{
		/// <summary>
		/// Every event sent during this run shares this ID. BindServices sets it once, as 32 hex
		/// digits without hyphens ("N" format).
		/// </summary>
		private string SessionGUID { get; set; }

		[SerializeField]
		[Tooltip("Send the data to sandbox environment (for testing purposes only).")]
		private bool sendToSandboxEnvironment;

		public PrismManager()
		{
		}

		public override IEnumerator BindServices()
		{
			yield return base.BindServices();
			base.SetLastError(0, "Waiting for service dependencies...");
			// Polls once per frame until another component registers the Steam service, so binding
			// never goes on with a null service.
			ISteamService steamService = Services.GetService<ISteamService>();
			while (steamService == null)
			{
				yield return null;
				steamService = Services.GetService<ISteamService>();
			}

			// This is only a warning: binding continues, but SendEvent posts nothing while
			// SteamAPI.SteamUser is null.
			if (steamService.IsSteamRunning && steamService.SteamUser == null)
			{
				Diagnostics.LogWarning("A Steam connexion is necessary to use the Prism service!");
			}
			// The session ID has to exist before the start event is sent, because SendEvent copies
			// it into every event.
			this.SessionGUID = Guid.NewGuid().ToString("N");
			Services.AddService<IPrismService>(this);
			this.StartCoroutine(this.SendEvent(new PrismDorbetorGameSessionStartEvent()));
			yield break;
		}

		protected virtual void OnApplicationQuit()
		{
			// Stops this component's coroutines first, so a start event still in flight is
			// abandoned before the end event is posted.
			this.StopAllCoroutines();
			// The end event runs on a Cyrotor coroutine driven by RunUntilIsFinished rather than
			// by this component, and ExceptionHandler logs any exception it throws.
			Cyrotor.Coroutine coroutine = Cyrotor.Coroutine.StartCoroutine(SendEvent(new PrismDorbetorGameSessionEndEvent()), new EventHandler<CoroutineExceptionEventArgs>(ExceptionHandler));
			coroutine.RunUntilIsFinished();
		}

		private void ExceptionHandler(object sender, CoroutineExceptionEventArgs e)
		{
			UnityEngine.Debug.LogException(e.Exception);
		}

		private IEnumerator SendEvent(PrismEvent e)
		{
			// When no Steam user exists, the whole event is skipped and nothing is logged.
			if (SteamAPI.SteamUser != null)
			{
				e.SessionID = this.SessionGUID;
				e.SteamID = SteamAPI.SteamUser.SteamID.UInt64AccountID.ToString();
				e.Gamecode = Cyrotor.Unity.Framework.Application.SteamAppID.ToString();
				e.EventTimestampClient = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff");
				string jsonBlob = JsonConvert.SerializeObject(e);
				byte[] jsonByteArray = Encoding.UTF8.GetBytes(jsonBlob);
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("Content-type", "application/json");
				string url;
				if (sendToSandboxEnvironment)
				{
					url = "https://telemetry-sandbox.example/event";
				}
				else
				{
					url = "https://telemetry.example/event";
				}
				WWW web = new WWW(url, jsonByteArray, headers);
				Stopwatch watch = Stopwatch.StartNew();
				while (!web.isDone)
				{
					yield return null;
					// The elapsed time is checked after each frame, so the wait ends on the first
					// frame at or past 5 seconds of real time, with the request still unfinished.
					if (watch.Elapsed >= TimeSpan.FromSeconds(5.0))
					{
						Diagnostics.LogWarning("PrismManager.SendJsonBlobToNetworkCoroutine waited for too long.\r\nJsonBlob: {0}", new object[] { jsonBlob });
						break;
					}
				}
				// An error is reported ahead of completion; a request that is unfinished and has
				// no error is reported as a timeout.
				if (web.error != null)
				{
					UnityEngine.Debug.LogError("[Prism] postData failed with error: " + web.error);
				}
				else if (web.isDone)
				{
					UnityEngine.Debug.Log("[Prism] postData complete with response: " + web.responseHeaders.ToString());
				}
				else
				{
					UnityEngine.Debug.LogError("[Prism] Timeout.");
				}
			}
		}
	}

	public class PrismDorbetorGameSessionEndEvent : PrismEvent
	{
		public static readonly StaticString Id = "1.22.01";

		public static readonly StaticString Name = "Game Session-Close";

		public PrismDorbetorGameSessionEndEvent()
		{
			this.EventID = Prism.PrismDorbetorGameSessionEndEvent.Id;
			this.EventName = Prism.PrismDorbetorGameSessionEndEvent.Name;
		}

	}

	public class PrismDorbetorGameSessionStartEvent : PrismEvent
	{
		public static readonly StaticString Id = "1.21.01";

		public static readonly StaticString Name = "Game Session-Open";

		[JsonProperty("crc")]
		public string Crc;

		[JsonProperty("hwid")]
		public string Hwid;

		[JsonProperty("system_os")]
		public string SystemOs;

		[JsonProperty("system_processor")]
		public string SystemProcessor;

		[JsonProperty("system_memory")]
		public string SystemMemory;

		[JsonProperty("system_display")]
		public string SystemDisplay;

		[JsonProperty("system_display_memory")]
		public string SystemDisplayMemory;

		private string AppHash
		{
			get
			{
				string result = "Unknown App Hash";
				MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
				// The genuine-check flags, product name, app version and Unity version are hashed
				// together, so changing any one of them changes the hash.
				string s = UnityEngine.Application.genuine.ToString() + UnityEngine.Application.productName + Cyrotor.Unity.Framework.Application.Version + UnityEngine.Application.unityVersion + UnityEngine.Application.genuineCheckAvailable.ToString();
				ASCIIEncoding asciiEncoding = new ASCIIEncoding();
				byte[] bytes = asciiEncoding.GetBytes(s);
				result = BitConverter.ToString(md5CryptoServiceProvider.ComputeHash(bytes)).Replace("-", string.Empty);
				return result;
			}
		}

		public PrismDorbetorGameSessionStartEvent()
		{
			this.EventID = Prism.PrismDorbetorGameSessionStartEvent.Id;
			this.EventName = Prism.PrismDorbetorGameSessionStartEvent.Name;
			this.SystemProcessor = UnityEngine.SystemInfo.processorType;
			// SystemInfo reports megabytes; multiplying by 1048576 in long arithmetic gives bytes,
			// e.g. 8192 MB becomes 8589934592.
			this.SystemMemory = (UnityEngine.SystemInfo.systemMemorySize * 1048576L).ToString();
			this.SystemOs = UnityEngine.SystemInfo.operatingSystem;
			this.SystemDisplay = UnityEngine.SystemInfo.graphicsDeviceName;
			this.SystemDisplayMemory = (UnityEngine.SystemInfo.graphicsMemorySize * 1048576L).ToString();
			this.Hwid = SystemFingerPrint;
			long length = 0L;
			FileInfo fileInfo;
			try
			{
				// The relative path resolves against the current working directory; if the file is
				// missing or unreadable, the catch records a length of 1.
				fileInfo = new FileInfo("steam_api.dll");
				length = fileInfo.Length;
			}
			catch
			{
				length = 1L;
			}
			// Comma-separated: app hash, app version, then the steam_api.dll size in bytes.
			this.Crc = AppHash + "," + Cyrotor.Unity.Framework.Application.Version + "," + length;
		}
		private string SystemFingerPrint
		{
			get
			{
				return UnityEngine.SystemInfo.deviceUniqueIdentifier;
			}
		}
	}
}
