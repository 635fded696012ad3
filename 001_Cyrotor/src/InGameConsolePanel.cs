/*
 * A console shown during a game that handles both chat and commands. Typed text goes first to the
 * command service; when no command handles it and a game client is set, it is sent as a global
 * chat message. Command output and incoming chat both become console lines. In discreet mode new
 * lines show and then fade and the input is hidden; otherwise lines stay and the input takes
 * focus. OnLoad fetches the services and creates the history list, OnLoadGame hooks the session's
 * game client and starts in discreet mode, and the unload methods release them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Interop.Steamworks;
using UnityEngine;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Input;
using Cyrotor.Unity.Messaging;
using Cyrotor.Unity.Session;

public class InGameConsolePanel : ConsolePanel
{
	public AgePrimitiveImage BackgroundImage;

	public AgeTransform AlphaMask;

	/// <summary>
	/// The other party of the last player-to-player message; the whisper key uses its name.
	/// </summary>
	private Player lastPlayer;

	/// <summary>
	/// The other empire of the last empire message; the Ctrl+E shortcut reads its first player.
	/// </summary>
	private Empire lastEmpire;

	/// <summary>
	/// Last message type whose colour was applied to the input; ColorizeInput skips the lookup
	/// while the type is unchanged.
	/// </summary>
	private ChatMessageType lastColorizeMessageType;

	/// <summary>
	/// Position in previousCommands while browsing history. After each submission it is set to
	/// Count, one past the newest entry, so the first Up recalls the newest command.
	/// </summary>
	private int carret;

	/// <summary>
	/// Submitted lines, oldest first, at most 20 and without duplicates; created in OnLoad.
	/// </summary>
	private List<string> previousCommands;

	private ICommandService commandService;

	private IKeyMappingService keyMappingService;

	private GameClient gameClient;

	private bool isDiscreet;

	public override Color PlayerChatColor
	{
		get
		{
			return new Color(1f, 1f, 1f);
		}
	}

	public override Color AnnouncementColor
	{
		get
		{
			return new Color(0.75f, 0.75f, 0.75f);
		}
	}

	/// <summary>
	/// The body runs only when the value changes. It switches mouse and wheel input on the
	/// scrollview, the scroll bar, the mask and every existing line to the new mode.
	/// </summary>
	public bool IsDiscreet
	{
		get
		{
			return this.isDiscreet;
		}
		set
		{
			if (this.isDiscreet != value)
			{
				this.isDiscreet = value;
				this.LinesScrollview.AgeTransform.CoversMouse = !this.isDiscreet;
				this.LinesScrollview.AgeTransform.GrabsWheel = !this.isDiscreet;
				this.LinesScrollview.AgeTransform.Enable = !this.isDiscreet;
				this.LinesScrollview.VerticalScrollBar.AgeTransform.Visible = !this.isDiscreet;
				this.AlphaMask.Visible = !this.isDiscreet;
				int i = 0;
				while (i < this.LinesContainer.GetChildren().Count)
				{
					ConsoleLine component = this.LinesContainer.GetChildren()[i].GetComponent<ConsoleLine>();
					if (this.isDiscreet)
					{
						component.ResetDiscreet();
					}
					else
					{
						component.ResetNonDiscreet();
					}
					i++;
				}
				// Leaving discreet mode moves the mask to the panel, takes focus and scrolls to
				// the bottom, now and again a frame later. Entering it gives up focus only when
				// the input field holds it.
				if (!this.isDiscreet)
				{
					this.AlphaMask.Position = base.AgeTransform.Position;
					this.GetFocus();
					this.LinesScrollview.ResetDown();
					base.StartCoroutine("DelayedScrollViewResetDown");
				}
				else if (AgeManager.Instance.FocusedControl == this.InputTextfield)
				{
					AgeManager.Instance.FocusedControl = null;
				}
				if (base.IsVisible)
				{
					this.RefreshContent();
				}
			}
		}
	}

	public ICommandService CommandService
	{
		get
		{
			return this.commandService;
		}
		// Unsubscribes from the old service before subscribing to the new one, so reassigning
		// never leaves a second handler; assigning null only unsubscribes.
		set
		{
			if (this.commandService != null)
			{
				this.commandService.Output -= this.CommandService_Output;
			}
			this.commandService = value;
			if (this.commandService != null)
			{
				this.commandService.Output += this.CommandService_Output;
			}
		}
	}

	private GameClient GameClient
	{
		get
		{
			return this.gameClient;
		}
		// Same pattern as CommandService, for the chat-received event.
		set
		{
			if (this.gameClient != null)
			{
				this.gameClient.OnChatMessageReceived -= this.GameClient_OnChatMessageReceived;
			}
			this.gameClient = value;
			if (this.gameClient != null)
			{
				this.gameClient.OnChatMessageReceived += this.GameClient_OnChatMessageReceived;
			}
		}
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		// Discreet mode hides the input and sets the background alpha to 0 while keeping its RGB;
		// normal mode restores alpha 1.
		if (this.IsDiscreet)
		{
			this.InputTextfield.AgeTransform.Visible = false;
			this.BackgroundImage.TintColor = new Color(this.BackgroundImage.TintColor.r, this.BackgroundImage.TintColor.g, this.BackgroundImage.TintColor.b, 0f);
		}
		else
		{
			this.InputTextfield.AgeTransform.Visible = true;
			this.BackgroundImage.TintColor = new Color(this.BackgroundImage.TintColor.r, this.BackgroundImage.TintColor.g, this.BackgroundImage.TintColor.b, 1f);
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.RefreshContent();
		yield break;
	}

	protected override IEnumerator OnHide(bool instant)
	{
		yield return base.OnHide(instant);
		yield break;
	}

	protected override IEnumerator OnLoadGame()
	{
		yield return base.OnLoadGame();
		// Lines from a previous game are cleared before the new session's client is hooked.
		this.Clear();
		Session session = (this.sessionService.Session as Session);
		if (session != null)
		{
			this.GameClient = (session.GameClient as GameClient);
		}
		// Every loaded game starts in discreet mode.
		this.IsDiscreet = true;
		yield break;
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.GameClient = null;
		this.Clear();
		base.OnUnloadGame(game);
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.CommandService = Services.GetService<ICommandService>();
		this.keyMappingService = Services.GetService<IKeyMappingService>();
		this.previousCommands = new List<string>();
		yield break;
	}

	protected override void OnUnload()
	{
		this.previousCommands = null;
		this.CommandService = null;
		this.keyMappingService = null;
		base.OnUnload();
	}

	private void CommandService_Output(object sender, CommandOutputEventArgs e)
	{
		// Empty output adds no line.
		if (e.Output.Length > 0)
		{
			ConsoleLine consoleLine = this.AddLine(e.Output, this.AnnouncementColor);
			// Same display rule as for chat lines.
			if (this.isDiscreet)
			{
				consoleLine.ShowAndFade();
			}
			else
			{
				consoleLine.ResetNonDiscreet();
			}
		}
	}

	private void GameClient_OnChatMessageReceived(object sender, ChatMessageDescriptor message)
	{
		// An incoming message shows a hidden panel so the line can appear.
		if (!base.IsVisible)
		{
			base.Show(new object[0]);
		}
		IPlayerRepositoryService playerRepositoryService = this.Game.Services.GetService<IPlayerRepositoryService>();
		Diagnostics.Assert(playerRepositoryService != null);
		Player localPlayer = playerRepositoryService.GetPlayerBySteamID(this.sessionService.Session.SteamIDUser);
		Player fromPlayer = playerRepositoryService.GetPlayerBySteamID(message.From);
		SteamID toSteamID = message.To;
		Player toPlayer = (toSteamID == null) ? null : playerRepositoryService.GetPlayerBySteamID(message.To);
		Diagnostics.Assert(localPlayer != null, "Local player is null.");
		Empire localEmpire = localPlayer.Empire;
		Empire fromEmpire = (fromPlayer == null) ? null : fromPlayer.Empire;
		Empire toEmpire = (toPlayer == null) ? null : toPlayer.Empire;
		// The key is built from the type, e.g. Player gives %ChatMessageFormatPlayer; the private
		// types then add Sender or Receiver.
		string localizationKey = string.Format("%ChatMessageFormat{0}", message.Type);
		switch (message.Type)
		{
		// Global and server messages use the key unchanged and leave lastPlayer and lastEmpire
		// untouched.
		case ChatMessageType.Global:
		case ChatMessageType.Server:
			break;
		case ChatMessageType.Player:
			// If the local player sent the message, the other party is the recipient; otherwise it
			// is the sender.
			if (localPlayer.SteamID == fromPlayer.SteamID)
			{
				this.lastPlayer = toPlayer;
				localizationKey += "Sender";
			}
			else
			{
				this.lastPlayer = fromPlayer;
				localizationKey += "Receiver";
			}
			break;
		case ChatMessageType.Empire:
			if (localEmpire.Index == fromEmpire.Index)
			{
				this.lastEmpire = toEmpire;
				localizationKey += "Sender";
			}
			else
			{
				this.lastEmpire = fromEmpire;
				localizationKey += "Receiver";
			}
			break;
		default:
			// Any other message type throws.
			throw new ArgumentOutOfRangeException();
		}
		string chatText = AgeLocalizer.Instance.LocalizeString(localizationKey);
		// Local clock time with two digits each, e.g. 9:05 becomes 09:05.
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.Time, string.Format("{0:D2}:{1:D2}", DateTime.Now.Hour, DateTime.Now.Minute));
		// Missing players or empires are written as the literal text null.
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.EmpireColor, (fromPlayer == null) ? "null" : fromPlayer.Empire.Color.GetAgeCompatibleColorCode(false));
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.FromPlayer, (fromPlayer == null) ? "null" : fromPlayer.LocalizedName);
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.FromEmpire, (fromEmpire == null) ? "null" : fromEmpire.LocalizedName);
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.ToPlayer, (toPlayer == null) ? "null" : toPlayer.LocalizedName);
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.ToEmpire, (toEmpire == null) ? "null" : toEmpire.LocalizedName);
		// Trailing newlines are removed from the message text before it is inserted.
		chatText = chatText.Replace(ConsolePanel.ChatMessageVariable.Text, message.Text.TrimEnd(new char[]
		{
			'\n'
		}));
		ConsoleLine consoleLine = this.AddLine(chatText, this.PlayerChatColor);
		Services.GetService<IAudioEventService>().Play2DEvent("Gui/Interface/Lobby/MessageIncoming");
		if (this.isDiscreet)
		{
			consoleLine.ShowAndFade();
		}
		else
		{
			consoleLine.ResetNonDiscreet();
		}
	}

	/// <summary>
	/// Losing focus switches to discreet mode and hides the panel. The exception is a pointer over
	/// the scroll bar or one of its children, so the bar can still be dragged.
	/// </summary>
	private void OnFocusLostCB(GameObject obj)
	{
		if (!base.HasBeenInitialized)
		{
			return;
		}
		bool pointerOnScrollBar = false;
		if (AgeManager.Instance.OverrolledTransform == this.LinesScrollview.VerticalScrollBar.AgeTransform)
		{
			pointerOnScrollBar = true;
		}
		else if (AgeManager.Instance.OverrolledTransform != null && AgeManager.Instance.OverrolledTransform.IsChildOf(this.LinesScrollview.VerticalScrollBar.AgeTransform))
		{
			pointerOnScrollBar = true;
		}
		if (!pointerOnScrollBar)
		{
			this.IsDiscreet = true;
			base.Hide(true);
		}
	}

	private void OnScrollComplete(GameObject obj)
	{
		// Returns focus to the input after scrolling.
		AgeManager.Instance.FocusedControl = this.InputTextfield;
	}

	private void OnValidateCB()
	{
		// Empty input only drops focus, and only while the panel is visible; it is neither sent
		// nor recorded.
		if (string.IsNullOrEmpty(this.InputLabel.Text))
		{
			if (base.IsVisible)
			{
				AgeManager.Instance.FocusedControl = null;
			}
			return;
		}
		// When Execute returns false, the text is sent as global chat; with no game client it goes
		// nowhere.
		if (!this.CommandService.Execute(this.InputLabel.Text) && this.GameClient != null)
		{
			Message message = new GameClientChatMessage(ChatMessageType.Global, this.InputLabel.Text);
			this.GameClient.SendMessageToServer(ref message);
		}
		// A repeated entry moves to the end instead of being stored twice, e.g. [a, b, c] plus a
		// gives [b, c, a].
		int existingIndex = this.previousCommands.FindIndex((string command) => command == this.InputLabel.Text);
		if (existingIndex != -1)
		{
			this.previousCommands.RemoveAt(existingIndex);
		}
		// At 20 entries the oldest is dropped before adding, so the count stays at most 20.
		if (this.previousCommands.Count >= 20)
		{
			this.previousCommands.RemoveAt(0);
		}
		this.previousCommands.Add(this.InputLabel.Text);
		this.carret = this.previousCommands.Count;
		this.InputLabel.Text = string.Empty;
	}

	private void OnKeyDownCB()
	{
		// Only the first matching binding acts; the input is recoloured after any key.
		if (this.keyMappingService.GetKeyDown(KeyAction.ControlBindingsHistoryDown))
		{
			this.OnHistoryDown();
		}
		else if (this.keyMappingService.GetKeyDown(KeyAction.ControlBindingsHistoryUp))
		{
			this.OnHistoryUp();
		}
		else if (this.keyMappingService.GetKeyDown(KeyAction.ControlBindingsAutoCompletion))
		{
			this.OnTab();
		}
		else if (this.keyMappingService.GetKeyDown(KeyAction.ControlBindingsWhisper))
		{
			if (this.lastPlayer != null)
			{
				this.InputTextfield.ReplaceInputText(string.Format("/w {0} ", this.lastPlayer.LocalizedName));
			}
		}
		else if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.E) && this.lastEmpire != null)
		{
			this.InputTextfield.ReplaceInputText(string.Format("/e {0} ", (this.lastEmpire as MajorEmpire).Players[0].LocalizedName));
		}
		this.ColorizeInput();
	}

	private void OnHistoryDown()
	{
		// Down stops at the newest entry. From the post-submit position (Count) it does nothing.
		if (this.carret < this.previousCommands.Count - 1)
		{
			this.carret++;
			this.InputTextfield.ReplaceInputText(this.previousCommands[this.carret]);
		}
	}

	private void OnHistoryUp()
	{
		// Up stops at index 0.
		if (this.carret > 0)
		{
			this.carret--;
			this.InputTextfield.ReplaceInputText(this.previousCommands[this.carret]);
		}
	}

	private void OnTab()
	{
		if (this.InputLabel.Text == string.Empty)
		{
			return;
		}
		// Matching ignores case. An exact match replaces the input with the command's own spelling
		// and ends the search.
		string textToComplete = this.InputLabel.Text.ToLower();
		List<string> possibilities = new List<string>();
		foreach (Command command in this.CommandService.Commands)
		{
			if (command.Name.ToLower() == textToComplete)
			{
				this.InputTextfield.ReplaceInputText(command.Name);
				return;
			}
			if (command.Name.ToLower().StartsWith(textToComplete))
			{
				possibilities.Add(command.Name);
			}
		}
		// A single prefix match completes the input fully.
		if (possibilities.Count == 1)
		{
			this.InputTextfield.ReplaceInputText(possibilities[0]);
			return;
		}
		if (possibilities.Count > 1)
		{
			// With several matches, the input is extended to the longest prefix they share,
			// measured against the shortest match. For "re" with "reset" and "reload", it becomes
			// "re"; with "reset" and "resetall", "reset".
			string shortestPossibility = possibilities.OrderBy((string command) => command.Length).First<string>();
			// Starting at the typed length, each position of every match is compared; the first
			// mismatch cuts the input there, and with no mismatch the shortest match is used
			// whole.
			for (int i = textToComplete.Length; i < shortestPossibility.Length; i++)
			{
				for (int j = 0; j < possibilities.Count; j++)
				{
					if (possibilities[j][i].ToString().ToLower() != shortestPossibility[i].ToString().ToLower())
					{
						this.InputTextfield.ReplaceInputText(shortestPossibility.Substring(0, i));
						return;
					}
				}
			}
			this.InputTextfield.ReplaceInputText(shortestPossibility);
		}
	}

	private void ColorizeInput()
	{
		// Without the GuiElement database the input keeps its colour.
		IDatabase<GuiElement> database = Databases.GetDatabase<GuiElement>(false);
		if (database != null)
		{
			// The first ColorizePolicy prefix the input starts with, ignoring case, picks the
			// colour from the element named ChatInput plus the type. With no matching prefix the
			// colour stays.
			foreach (KeyValuePair<string, ChatMessageType> current in this.ColorizePolicy)
			{
				if (this.InputLabel.Text.StartsWith(current.Key, StringComparison.OrdinalIgnoreCase))
				{
					if (this.lastColorizeMessageType != current.Value)
					{
						this.InputTextfield.AgePrimitiveLabel.TintColor = (database.GetValue(string.Format("ChatInput{0}", current.Value)) as ExtendedGuiElement).Color;
						this.lastColorizeMessageType = current.Value;
					}
					break;
				}
			}
		}
	}

	private void GetFocus()
	{
		AgeManager.Instance.FocusedControl = this.InputTextfield;
		// The validate target is cleared now and restored a frame later by
		// ActivateConsoleAtNextFrame, so the field cannot submit during the frame it gains focus.
		this.InputTextfield.OnValidateObject = null;
		base.StartCoroutine("ActivateConsoleAtNextFrame");
	}

	private IEnumerator ActivateConsoleAtNextFrame()
	{
		yield return null;
		this.InputTextfield.OnValidateObject = base.gameObject;
		yield break;
	}

	/// <summary>
	/// The sender button's OnActivateData is used as the whisper target. The console is shown,
	/// leaves discreet mode and gets a prefilled /w line.
	/// </summary>
	private void OnWhisperToEmpireCB(GameObject sender)
	{
		string onActivateData = sender.GetComponent<AgeControlButton>().OnActivateData;
		if (!base.IsVisible)
		{
			base.Show(new object[0]);
		}
		this.IsDiscreet = false;
		this.InputTextfield.ReplaceInputText(string.Format("/w {0} ", onActivateData));
		this.ColorizeInput();
		this.LinesScrollview.ResetDown();
	}

	private IEnumerator DelayedScrollViewResetDown()
	{
		// Repeats the scroll-to-bottom one frame after the mode switch.
		yield return null;
		this.LinesScrollview.ResetDown();
		yield break;
	}
}
