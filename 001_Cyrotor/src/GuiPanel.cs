using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// A panel of the GUI, on the game object that the GUI service makes for it. The service loads
/// it (and with the game, when one runs), shows it (OnShow, then RefreshContent), hides it and
/// unloads it. With its refresh loop on, a visible panel that needs a refresh refreshes its
/// content on its next frame.
/// </summary>
public class GuiPanel : MonoBehaviour
{
	public IGuiService GuiService { get; private set; }

	public IGame Game { get; private set; }

	public bool IsVisible { get; private set; }

	public bool NeedRefresh { get; set; }

	protected bool UseRefreshLoop { get; set; }

	public bool HasBeenInitialized { get; private set; }

	/// <summary>
	/// Gets or sets the modifier that moves the panel in and out.
	/// </summary>
	public AgeModifierPosition PositionModifier { get; set; }

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	/// <summary>
	/// Whether the panel plays its modifiers again when its content changes (prefab data).
	/// </summary>
	[SerializeField]
	protected bool autoPlayModifiers;

	/// <summary>
	/// Makes a panel from its prefab, as a child of the parent, named after the prefab unless a
	/// name is given.
	/// </summary>
	public static T Instanciate<T>(AgeTransform parent, Transform prefab, string name = null) where T : GuiPanel
	{
		return parent.InstanciateChild(prefab, name ?? prefab.name).GetComponent<T>();
	}

	/// <summary>
	/// Loads the panel: it is initialized, then loaded.
	/// </summary>
	public IEnumerator Load(IGuiService guiService)
	{
		this.GuiService = guiService;
		yield return this.OnInitialize();
		this.HasBeenInitialized = true;
		yield return this.OnLoad();
	}

	public IEnumerator LoadGame(IGame game)
	{
		this.Game = game;
		yield return this.OnLoadGame();
	}

	/// <summary>
	/// Loads a panel that another panel holds as a part of its prefab: with the GUI service and,
	/// when one runs, the game.
	/// </summary>
	public void Load()
	{
		base.StartCoroutine(this.Load(Services.GetService<IGuiService>()));
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService != null && gameService.Game != null)
		{
			base.StartCoroutine(this.LoadGame(gameService.Game));
		}
	}

	/// <summary>
	/// Unloads the panel, once: a panel that another panel holds is unloaded by its holder, and
	/// not again by the GUI service.
	/// </summary>
	public void Unload()
	{
		if (!this.HasBeenInitialized)
		{
			return;
		}
		if (this.Game != null)
		{
			this.OnUnloadGame(this.Game);
			this.Game = null;
		}
		this.OnUnload();
		this.HasBeenInitialized = false;
	}

	/// <summary>
	/// Shows the panel: OnShow runs with the parameters, then the content is refreshed.
	/// </summary>
	public virtual void Show(params object[] parameters)
	{
		this.IsVisible = true;
		this.AgeTransform.Visible = true;
		base.StartCoroutine(this.ShowAndRefresh(parameters));
	}

	public void Hide(bool instant)
	{
		if (this.IsVisible)
		{
			this.IsVisible = false;
			base.StartCoroutine(this.HideAndClose(instant));
		}
	}

	public virtual void RefreshContent()
	{
	}

	/// <summary>
	/// Answers a request to close the panel (escape, right click): by default the panel hides.
	/// </summary>
	public virtual bool HandleCancelRequest()
	{
		this.Hide(false);
		return true;
	}

	protected virtual IEnumerator OnInitialize()
	{
		yield break;
	}

	protected virtual IEnumerator OnLoad()
	{
		yield break;
	}

	protected virtual IEnumerator OnLoadGame()
	{
		yield break;
	}

	protected virtual IEnumerator OnShow(params object[] parameters)
	{
		yield break;
	}

	protected virtual IEnumerator OnHide(bool instant)
	{
		yield break;
	}

	protected virtual void OnUnload()
	{
	}

	protected virtual void OnUnloadGame(IGame game)
	{
	}

	protected virtual void Update()
	{
		if (this.UseRefreshLoop && this.NeedRefresh && this.IsVisible)
		{
			this.NeedRefresh = false;
			this.RefreshContent();
		}
	}

	private IEnumerator ShowAndRefresh(object[] parameters)
	{
		yield return this.OnShow(parameters);
		// OnShow may have hidden the panel again, when it had nothing to show.
		if (this.IsVisible)
		{
			this.RefreshContent();
		}
	}

	private IEnumerator HideAndClose(bool instant)
	{
		yield return this.OnHide(instant);
		this.AgeTransform.Visible = false;
	}

	/// <summary>
	/// The sizes of the GUI elements' icons.
	/// </summary>
	public static class IconSize
	{
		public static readonly StaticString Small = "Small";

		public static readonly StaticString Large = "Large";

		public static readonly StaticString LogoLarge = "LogoLarge";

		public static readonly StaticString LogoSmall = "LogoSmall";

		public static readonly StaticString ShiftedLarge = "ShiftedLarge";

		public static readonly StaticString Mood = "Mood";

		public static readonly StaticString MoodDefeat = "MoodDefeat";

		public static readonly StaticString MoodVictory = "MoodVictory";
	}
}
